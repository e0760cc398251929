/*
 * Seven preview modes, numbered 0 to 6 in declaration order because no values are assigned; Flex
 * is the default.
 */
namespace Viewer
{
    public enum StiPreviewMode
    {
        Flex,
        Java,
        JS,
        Net,
        Phone,
        Web,
        Wpf
    }
}
