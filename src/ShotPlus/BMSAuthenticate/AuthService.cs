// Stand-in SOAP client for the authentication web service: the licence servers are not provided; the settings point at this machine, where nothing answers.
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Galmevo.ShotPlus.BMSAuthenticate
{
    [GeneratedCode("System.Web.Services", "4.7.2046.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "AuthServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class AuthService : SoapHttpClientProtocol
    {
        private SendOrPostCallback CreatePassKeyOperationCompleted;

        public AuthService()
        {
            Url = "http://" + global::Galmevo.ShotPlus.Properties.Settings.Default.AuthServer + "/BMSAuthenticate/AuthService.asmx";
        }

        public event CreatePassKeyCompletedEventHandler CreatePassKeyCompleted;

        [SoapDocumentMethod("http://tempuri.org/CreatePassKey", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string CreatePassKey(string machineName, string email)
        {
            object[] results = Invoke("CreatePassKey", new object[] { machineName, email });
            return (string)results[0];
        }

        public void CreatePassKeyAsync(string machineName, string email)
        {
            CreatePassKeyAsync(machineName, email, null);
        }

        public void CreatePassKeyAsync(string machineName, string email, object userState)
        {
            if (CreatePassKeyOperationCompleted == null)
            {
                CreatePassKeyOperationCompleted = new SendOrPostCallback(OnCreatePassKeyOperationCompleted);
            }
            InvokeAsync("CreatePassKey", new object[] { machineName, email }, CreatePassKeyOperationCompleted, userState);
        }

        private void OnCreatePassKeyOperationCompleted(object arg)
        {
            if (CreatePassKeyCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                CreatePassKeyCompleted(this, new CreatePassKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.2046.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class CreatePassKeyCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal CreatePassKeyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (string)results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.2046.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class CommandCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal CommandCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.2046.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class TestConnectionCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal TestConnectionCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.2046.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class TestExceptionCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal TestExceptionCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }
}
