using DrawingManagementCommon.Const;
using DrawingManagementCommon.Util;
using DrawingManagementParking.Const;

namespace DrawingManagementParking.Data
{
    public class SystemVariable
    {
        public static string Userprint { get; set; }
        public static bool IsExternalUser { get; set; }
    }
}
