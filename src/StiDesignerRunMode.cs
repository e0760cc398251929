/*
 * Five designer start-up modes. No values are assigned, so they are numbered 0 to 4 in order, and
 * RunWizard is 0 and the default.
 */
namespace Viewer
{
    public enum StiDesignerRunMode
    {
        RunWizard,
        Recent,
        Open,
        New,
        Edit
    }
}
