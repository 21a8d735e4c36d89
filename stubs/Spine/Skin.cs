// Stand-in for Spine.Skin (Spine runtime): a plain stand-in holding attachments by slot index and name.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>A set of attachments keyed by slot index and attachment name.</summary>
    public class Skin
    {
        private readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();

        internal Skin()
        {
        }

        internal void AddAttachment(int slotIndex, string name, Attachment attachment)
        {
            attachments[(slotIndex, name)] = attachment;
        }

        internal Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            attachments.TryGetValue((slotIndex, name), out attachment);
            return attachment;
        }
    }
}
