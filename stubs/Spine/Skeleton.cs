// Stand-in for Spine.Skeleton (Spine runtime): a plain stand-in holding colour, scale, skin and slots; nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// There is no skeleton data here, so a slot asked for by name is created on first use (index
    /// in order of creation) and cached, carrying an attachment of the same name as the setup pose
    /// would; a skin is made the first time SetSkin names it.
    /// </summary>
    public class Skeleton
    {
        private readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
        // Skins by name, kept like the skeleton data's skins so attachments set on one stay.
        private readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();

        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;
        public float ScaleX { get; set; } = 1f;
        public Skin Skin { get; private set; }

        public Slot FindSlot(string slotName)
        {
            Slot slot;
            if (!slots.TryGetValue(slotName, out slot))
            {
                slot = new Slot(new SlotData(slots.Count, slotName));
                slot.Attachment = new Attachment(slotName);
                slots[slotName] = slot;
            }
            return slot;
        }

        public void SetSkin(string skinName)
        {
            Skin skin;
            if (!skins.TryGetValue(skinName, out skin))
            {
                skin = new Skin();
                skins[skinName] = skin;
            }
            Skin = skin;
        }

        /// <summary>
        /// Points the slot at the skin's attachment of that name; a name the skin does not hold is
        /// taken as one of the skeleton's own (setup) attachments. A null name clears the slot.
        /// </summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            if (attachmentName == null)
            {
                slot.Attachment = null;
                return;
            }
            Attachment attachment = Skin == null ? null : Skin.GetAttachment(slot.Data.Index, attachmentName);
            slot.Attachment = attachment ?? new Attachment(attachmentName);
        }
    }
}
