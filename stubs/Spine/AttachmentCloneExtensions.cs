// Stand-in for Spine.Unity.Modules.AttachmentTools.AttachmentCloneExtensions (spine-unity 3.6/3.7 AttachmentTools): a plain stand-in.
using Spine;
using UnityEngine;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
        /// <summary>
        /// A copy of the attachment showing the sprite instead; here a new attachment named after
        /// the sprite (nothing is drawn, so material and flags only matter to the real runtime).
        /// </summary>
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial, bool premultiplyAlpha = true, bool cloneMeshAsLinked = true, bool useOriginalRegionSize = false)
        {
            return new Attachment(sprite.name);
        }
    }
}
