// Stand-in for System.Deployment.Application.ApplicationDeployment (ClickOnce, .NET Framework on Windows; Mono has no
// System.Deployment). A program started from its folder is never a ClickOnce network deployment: IsNetworkDeployed is
// false and CurrentDeployment throws InvalidDeploymentException, as the framework does for such a program.
namespace System.Deployment.Application
{
    /// <summary>ClickOnce の配置情報（ローカル起動のプログラムには無い）</summary>
    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        /// <summary>ClickOnce で配置されたか（フォルダから起動したプログラムは false）</summary>
        public static bool IsNetworkDeployed
        {
            // Fixed at false in this stub, whereas the framework's property returns true for a
            // program launched through ClickOnce.
            get { return false; }
        }

        /// <summary>現在の配置（配置されていなければ InvalidDeploymentException）</summary>
        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Application identity is not set."); }
        }

        /// <summary>配置のバージョン</summary>
        public Version CurrentVersion { get; }

        /// <summary>起動した URL（クエリにユーザーID などを載せる）</summary>
        public Uri ActivationUri { get; }
    }

    /// <summary>配置情報が無い・不正なとき</summary>
    public class InvalidDeploymentException : SystemException
    {
        public InvalidDeploymentException(string message)
            : base(message)
        {
        }
    }
}
