/*
 * Log levels ERROR, WARNING, DEBUG; ERROR is zero and the default.
 */
namespace Voodoo.Sauce.Internal
{
    public enum VoodooLogLevel
    {
        ERROR,
        WARNING,
        DEBUG
    }
}
