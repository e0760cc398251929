/*
 * A MenuItem subclass with no members of its own; only its type differs.
 */
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoStarRunMenuItem : MenuItem
    {
    }
}
