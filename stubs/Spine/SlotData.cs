// Stand-in for Spine.SlotData (Spine runtime): a plain stand-in holding a slot's index and name.
namespace Spine
{
    public class SlotData
    {
        internal SlotData(int index, string name)
        {
            Index = index;
            Name = name;
        }

        public int Index { get; }
        public string Name { get; }
    }
}
