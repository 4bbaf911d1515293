namespace ElsaRa.cz.velnetraWEB.ws {
    
    
    /// <summary>
    /// SOAP klient registracni webove sluzby; adresu bere z Web.config (appSettings "VelnetraRegistrationWEB")
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VelnetraRegistrationWEBSoap", Namespace="http://tempuri.org/")]
    public partial class VelnetraRegistrationWEB : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public VelnetraRegistrationWEB() {
            this.Url = System.Configuration.ConfigurationManager.AppSettings["VelnetraRegistrationWEB"];
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAccountInfo")]
        public string GetAccountInfo(string userName) {
            object[] results = this.Invoke("GetAccountInfo", new object[] {userName});
            return ((string)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetMSISDN")]
        public string GetMSISDN(string token) {
            object[] results = this.Invoke("GetMSISDN", new object[] {token});
            return ((string)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetEmail")]
        public string GetEmail(string token) {
            object[] results = this.Invoke("GetEmail", new object[] {token});
            return ((string)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EmailExists")]
        public bool EmailExists(string email) {
            object[] results = this.Invoke("EmailExists", new object[] {email});
            return ((bool)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MSISDNExists")]
        public bool MSISDNExists(string msisdn) {
            object[] results = this.Invoke("MSISDNExists", new object[] {msisdn});
            return ((bool)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CheckUserNameAvailability")]
        public int CheckUserNameAvailability(string userName, string channel) {
            object[] results = this.Invoke("CheckUserNameAvailability", new object[] {userName, channel});
            return ((int)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateNewUser")]
        public int CreateNewUser(string userName, string password, int accountType, string country, System.DateTime regDate, string email, string msisdn, int sex, int info1, int info2, int info3, int info4, int info5, string psc, string channel, bool option, string action, string src, string src2, string regStep) {
            object[] results = this.Invoke("CreateNewUser", new object[] {userName, password, accountType, country, regDate, email, msisdn, sex, info1, info2, info3, info4, info5, psc, channel, option, action, src, src2, regStep});
            return ((int)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetCanAdvertise")]
        public int SetCanAdvertise(string userName, bool canAdvertise) {
            object[] results = this.Invoke("SetCanAdvertise", new object[] {userName, canAdvertise});
            return ((int)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetRegLinkInfo")]
        public int SetRegLinkInfo(string userName, string link) {
            object[] results = this.Invoke("SetRegLinkInfo", new object[] {userName, link});
            return ((int)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetAccountType")]
        public int SetAccountType(string userName, int accountType, System.DateTime revertAccountAfter, int revertToType, string channel, string country, bool isTrial, bool isNewAccount) {
            object[] results = this.Invoke("SetAccountType", new object[] {userName, accountType, revertAccountAfter, revertToType, channel, country, isTrial, isNewAccount});
            return ((int)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetPaymentInfo")]
        public int SetPaymentInfo(string userName, int paymentType, int amount, int period) {
            object[] results = this.Invoke("SetPaymentInfo", new object[] {userName, paymentType, amount, period});
            return ((int)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ChangePassword")]
        public int ChangePassword(string userName, string oldPassword, string newPassword) {
            object[] results = this.Invoke("ChangePassword", new object[] {userName, oldPassword, newPassword});
            return ((int)(results[0]));
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ApplyVoucher")]
        public int ApplyVoucher(string userName, string password, string voucherCode) {
            object[] results = this.Invoke("ApplyVoucher", new object[] {userName, password, voucherCode});
            return ((int)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class ApplyVoucherCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal ApplyVoucherCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class ChangePasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal ChangePasswordCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class CheckUserNameAndPasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CheckUserNameAndPasswordCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class CheckUserNameAvailabilityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CheckUserNameAvailabilityCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class CreateNewUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreateNewUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class CreateNewUserWithFacebookCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreateNewUserWithFacebookCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class CreatePlaylistCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreatePlaylistCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class EmailExistsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal EmailExistsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class GetAccountInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetAccountInfoCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class GetCodeListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetCodeListCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class GetEmailCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetEmailCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class GetMSISDNCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetMSISDNCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class GetPlaylistContentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetPlaylistContentsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class GetUserClasIDFromFacebookUserIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetUserClasIDFromFacebookUserIDCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class GetUserNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetUserNameCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public partial class GetUserNameFromClassIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetUserNameFromClassIDCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
}
