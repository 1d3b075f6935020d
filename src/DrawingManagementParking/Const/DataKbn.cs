/*
 * Single-letter string codes for the ALL, KUKO and RICHU data kinds.
 */
namespace DrawingManagementParking.Const
{
    public class DataKbn
    {
        public const string ALL  = "A";
        public const string KUKO = "K";
        public const string RICHU = "R";
    }
}
