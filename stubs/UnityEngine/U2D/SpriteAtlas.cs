// Stand-in for UnityEngine.U2D.SpriteAtlas (Unity engine): an atlas asset whose sprites are blank placeholders carrying their names.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            Sprite sprite = new Sprite();
            sprite.name = name;
            return sprite;
        }
    }
}
