// Stand-in for Spine.Attachment (Spine runtime): a plain stand-in carrying only the attachment's name.
namespace Spine
{
    public class Attachment
    {
        internal Attachment(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
