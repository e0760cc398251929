/*
 * Holds one report thumbnail entry, listed by its name.
 */
using Stimulsoft.Report;

namespace Viewer
{
    public class StiThumbnailReport
    {
        public int Index;

        public string Name;

        public byte[] Image;

        public string Path;		
		
		public override string ToString()
        {
            return this.Name;
        }
    }
}
