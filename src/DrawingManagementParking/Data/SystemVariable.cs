/*
 * Process-wide static values, the Userprint string and an external-user flag, shared by every
 * caller with no locking.
 */
using DrawingManagementCommon.Const;
using DrawingManagementParking.Const;

namespace DrawingManagementParking.Data
{
    public class SystemVariable
    {
        public static string Userprint { get; set; }
        public static bool IsExternalUser { get; set; }
    }
}
