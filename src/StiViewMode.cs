/*
 * Two report list views, visible only inside this assembly; Thumbnails is 0 and therefore the
 * default value.
 */
namespace Viewer
{
    internal enum StiViewMode
    {
        Thumbnails,
        DetailedList
    }
}
