// Stand-in for Spine.Unity.SkeletonDataAsset (spine-unity): a plain stand-in of the skeleton data asset, holding one blank atlas asset.
namespace Spine.Unity
{
    public class SkeletonDataAsset
    {
        public AtlasAsset[] atlasAssets = { new AtlasAsset() };
    }
}
