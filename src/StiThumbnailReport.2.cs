/*
 * Holds one report thumbnail: index, name, image bytes and file path. ToString returns Name, so
 * lists display the name.
 */
namespace Viewer
{
    public class StiThumbnailReport
    {
        #region Public Methods
        public override string ToString()
        {
            return Name;
        }
        #endregion

        #region Fields
        public int Index;
        #endregion

        #region Fields
        public string Name;
        #endregion

        #region Fields
        public byte[] Image;
        #endregion

        #region Fields
        public string Path;
        #endregion
    }
}
