/*
 * Checks that each switcher reports IsChanged only after SetTo receives a value different from its
 * starting one, and checks the text ToString gives.
 */
using Xunit;

namespace CSharpUtility
{
    public class SwitcherTests
    {
        [Fact]
        public void ModeSwitcherChangesOnlyToAnotherMode()
        {
            var switcher = new ModeSwitcher("NORMAL");
            Assert.False(switcher.IsChanged);
            // Setting the same value as the start must leave IsChanged false.
            switcher.SetTo("NORMAL");
            Assert.False(switcher.IsChanged);
            switcher.SetTo("MOVIE");
            Assert.True(switcher.IsChanged);
            // The mode text names both the old and the new mode.
            Assert.Equal("NORMAL to MOVIE", switcher.ToString());
        }

        [Fact]
        public void VideoEnhancementSwitcherChangesOnlyToAnotherState()
        {
            var switcher = new VideoEnhancementSwitcher(false);
            Assert.False(switcher.IsChanged);
            switcher.SetTo(false);
            Assert.False(switcher.IsChanged);
            // ToString describes the current state even when nothing changed.
            Assert.Equal("Turn VE OFF", switcher.ToString());
            switcher.SetTo(true);
            Assert.True(switcher.IsChanged);
            Assert.Equal("Turn VE ON", switcher.ToString());
        }
    }
}
