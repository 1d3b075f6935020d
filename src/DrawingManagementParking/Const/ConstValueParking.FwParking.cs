// ConstValueParking: データ区分と、カスタム更新画面の画面区分（CommonAction.OpenCustomUpdateGamen / GetCheckSrc に渡す値）
namespace DrawingManagementParking.Const
{
    public partial class ConstValueParking
    {
        /// <summary>
        /// レコードのデータ区分（ToString() がサーバーの返す値）
        /// </summary>
        public enum DataKbn
        {
            /// <summary>計画</summary>
            K,
            /// <summary>立駐</summary>
            R,
            /// <summary>旧データ（旧コピー依頼書）</summary>
            OLD
        }

        /// <summary>
        /// カスタム更新画面の画面区分
        /// </summary>
        public sealed class CustomType
        {
            /// <summary>1:資材補給依頼書（部品構成表）</summary>
            public static readonly CustomType BuhinSetsumeisyo = new CustomType("1");
            /// <summary>2:製図依頼書（作業指示書）</summary>
            public static readonly CustomType SagyoShijisyo = new CustomType("2");
            /// <summary>3:コピー依頼書（構成部品化設計書）</summary>
            public static readonly CustomType KoseiBuhinSetsumeisyo = new CustomType("3");
            /// <summary>4:図面目録</summary>
            public static readonly CustomType ZumenMokuroku = new CustomType("4");

            /// <summary>
            /// Private, so the four static fields above are the only instances that can exist. The
            /// kind codes are fixed, and they can be compared by reference. Callers pass valString:
            /// for example, KoseiBuhinSetsumeisyo.valString is "3".
            /// </summary>
            private CustomType(string value)
            {
                this.valString = value;
            }

            /// <summary>画面区分の値</summary>
            public string valString { get; }
        }
    }
}
