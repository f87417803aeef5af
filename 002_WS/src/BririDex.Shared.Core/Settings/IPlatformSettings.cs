/*
 * A key-based settings store a platform supplies, read and written as string, int or bool.
 */
namespace BririDex.Shared.Core.Settings
{
    public interface IPlatformSettings
    {
        void Refresh();

        string GetString(string sKey);

        int GetInt(string sKey);

        bool GetBool(string sKey);

        void Set(string sKey, string sValue);

        void Set(string sKey, int iValue);

        void Set(string sKey, bool bValue);

        void Dump();
    }
}
