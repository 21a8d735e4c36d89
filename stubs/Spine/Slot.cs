// Stand-in for Spine.Slot (Spine runtime): a plain stand-in holding the slot's data and current attachment.
namespace Spine
{
    public class Slot
    {
        internal Slot(SlotData data)
        {
            Data = data;
        }

        public SlotData Data { get; }
        public Attachment Attachment { get; internal set; }
    }
}
