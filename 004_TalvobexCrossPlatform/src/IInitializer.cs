/*
 * Platform setup entry point; isPdv defaults to false, and Initialized reports whether setup has
 * happened.
 */
namespace Talvobex.CrossPlatform
{
    public interface IInitializer
    {
        void InitializePlatform(bool isPdv = false);
        bool Initialized { get; }
    }
}
