/*
 * Tagged log output at two levels, debug and info.
 */
namespace Shared.ServiceInterfaces
{
    public interface ILog
    {
        void Debug(string tag, string text);

        void Info(string tag, string text);
    }
}
