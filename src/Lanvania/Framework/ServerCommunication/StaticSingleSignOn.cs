using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Single-sign-on details kept in static fields, so every instance shares what a launch URL
    /// handed over.
    /// </summary>
    public class StaticSingleSignOn : ISingleSignOnLoginDetails
    {
        private static LoginType _loginType;
        private static string _signature;
        private static string _token;

        public LoginType LoginType
        {
            get { return _loginType; }
            set { _loginType = value; }
        }

        public string Signature
        {
            get { return _signature; }
            set { _signature = value; }
        }

        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }
    }
}
