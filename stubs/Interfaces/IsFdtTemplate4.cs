// Stand-in for the DTM template's interfaces (interop library ISFDTTEMPLATE4Lib): the members
// that the screen and the DTM GUI library's DataManagement call. The stand-in DTM implements them.
namespace ISFDTTEMPLATE4Lib
{
    /// <summary>The DTM's parameters, addressed by handle.</summary>
    public interface IisFdtParameterHandler4
    {
        /// <summary>The handle of a parameter id, -1 when the DTM has no such parameter.</summary>
        int GetParameterHandle(string parameterId);

        object GetParameterValue(int handle);

        void SetParameterValue(int handle, object value);

        string GetParameterLabel(int handle);

        /// <summary>The values and labels of an enumerated parameter; false for any other.</summary>
        bool GetParameterEnumEntries(int handle, out string[] values, out string[] labels);

        bool IsParameterReadOnly(int handle);
    }

    public interface IisFdtBaseDTM
    {
        string GetSystemTag();
    }

    public interface IUserInfo
    {
        void GetUserLevel(out int level);
    }
}
