/*
 * Tracks a video enhancement toggle from its initial state to a target set later. IsChanged stays
 * false until SetTo is called with the opposite value.
 */
namespace CSharpUtility
{
    public class VideoEnhancementSwitcher
    {
        private bool? from = null;
        private bool? to = null;

        public VideoEnhancementSwitcher(bool _from)
        {
            from = _from;
        }

        public bool IsChanged
        {
            get
            {
                if (to == null || from == to)
                    return false;
                else
                    return true;
            }
        }

        public void SetTo(bool _to)
        {
            to = _to;
        }

        public override string ToString()
        {
            // Before SetTo, to is null, so this reports "Turn VE OFF".
            return to == true ? "Turn VE ON" : "Turn VE OFF";
        }
    }
}
