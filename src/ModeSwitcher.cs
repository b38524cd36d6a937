/*
 * Records a mode switch from a starting mode to a target set later. IsChanged is true only once
 * SetTo has given a non-empty target that differs from the start.
 */
namespace CSharpUtility
{
    public class ModeSwitcher
    {
        private string from = string.Empty;
        private string to = string.Empty;

        public ModeSwitcher(string _from)
        {
            from = _from;
        }

        public bool IsChanged
        {
            get
            {
                if (to == string.Empty || from == to)
                    return false;
                else
                    return true;
            }
        }

        public void SetTo(string _to)
        {
            to = _to;
        }

        public override string ToString()
        {
            // Renders as "A to B", with B empty before SetTo.
            return $"{from} to {to}";
        }
    }
}
