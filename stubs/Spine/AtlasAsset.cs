// Stand-in for Spine.Unity.AtlasAsset (spine-unity): a plain stand-in of the atlas asset whose material is a blank placeholder.
using UnityEngine;

namespace Spine.Unity
{
    public class AtlasAsset
    {
        private Material primaryMaterial;

        /// <summary>The atlas page material; a blank material made on first use.</summary>
        public Material PrimaryMaterial
        {
            get
            {
                if (primaryMaterial == null)
                {
                    primaryMaterial = new Material();
                    primaryMaterial.name = "SkeletonAtlasMaterial";
                }
                return primaryMaterial;
            }
        }
    }
}
