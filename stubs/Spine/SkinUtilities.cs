// Stand-in for Spine.Unity.Modules.AttachmentTools.SkinUtilities (spine-unity 3.6/3.7 AttachmentTools): a plain stand-in.
using Spine;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SkinUtilities
    {
        /// <summary>Puts an attachment into the skin under a slot index and name (replacing any there).</summary>
        public static void SetAttachment(this Skin skin, int slotIndex, string keyName, Attachment attachment)
        {
            skin.AddAttachment(slotIndex, keyName, attachment);
        }
    }
}
