// Stand-in SOAP client for the desktop licence web service: the licence servers are not provided; the settings point at this machine, where nothing answers.
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Galmevo.ShotPlus.BMSDesktop
{
    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "DesktopServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class DesktopService : SoapHttpClientProtocol
    {
        private SendOrPostCallback TestConnectionOperationCompleted;
        private SendOrPostCallback CommandOperationCompleted;
        private SendOrPostCallback CreateProductKeyOperationCompleted;
        private SendOrPostCallback CreateMasterKeyOperationCompleted;
        private SendOrPostCallback ActivateKeyOperationCompleted;
        private SendOrPostCallback ReleaseProductKeyOperationCompleted;
        private SendOrPostCallback ValidateKeys2OperationCompleted;

        public DesktopService()
        {
            Url = "http://" + global::Galmevo.ShotPlus.Properties.Settings.Default.DesktopServer + "/BMSDesktop/DesktopService.asmx";
        }

        public event TestConnectionCompletedEventHandler TestConnectionCompleted;
        public event CommandCompletedEventHandler CommandCompleted;
        public event CreateProductKeyCompletedEventHandler CreateProductKeyCompleted;
        public event CreateMasterKeyCompletedEventHandler CreateMasterKeyCompleted;
        public event ActivateKeyCompletedEventHandler ActivateKeyCompleted;
        public event ReleaseProductKeyCompletedEventHandler ReleaseProductKeyCompleted;
        public event ValidateKeys2CompletedEventHandler ValidateKeys2Completed;

        [SoapDocumentMethod("http://tempuri.org/TestConnection", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string TestConnection(string machineName, string userName)
        {
            object[] results = Invoke("TestConnection", new object[] { machineName, userName });
            return (string)results[0];
        }

        public void TestConnectionAsync(string machineName, string userName)
        {
            TestConnectionAsync(machineName, userName, null);
        }

        public void TestConnectionAsync(string machineName, string userName, object userState)
        {
            if (TestConnectionOperationCompleted == null)
            {
                TestConnectionOperationCompleted = new SendOrPostCallback(OnTestConnectionOperationCompleted);
            }
            InvokeAsync("TestConnection", new object[] { machineName, userName }, TestConnectionOperationCompleted, userState);
        }

        private void OnTestConnectionOperationCompleted(object arg)
        {
            if (TestConnectionCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                TestConnectionCompleted(this, new TestConnectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://tempuri.org/Command", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int Command(string machineName, string email, string command, out string response)
        {
            object[] results = Invoke("Command", new object[] { machineName, email, command });
            response = (string)results[1];
            return (int)results[0];
        }

        public void CommandAsync(string machineName, string email, string command)
        {
            CommandAsync(machineName, email, command, null);
        }

        public void CommandAsync(string machineName, string email, string command, object userState)
        {
            if (CommandOperationCompleted == null)
            {
                CommandOperationCompleted = new SendOrPostCallback(OnCommandOperationCompleted);
            }
            InvokeAsync("Command", new object[] { machineName, email, command }, CommandOperationCompleted, userState);
        }

        private void OnCommandOperationCompleted(object arg)
        {
            if (CommandCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                CommandCompleted(this, new CommandCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://tempuri.org/CreateProductKey", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int CreateProductKey(string machineName, string email, string masterKey, string productID, out string productKey)
        {
            object[] results = Invoke("CreateProductKey", new object[] { machineName, email, masterKey, productID });
            productKey = (string)results[1];
            return (int)results[0];
        }

        public void CreateProductKeyAsync(string machineName, string email, string masterKey, string productID)
        {
            CreateProductKeyAsync(machineName, email, masterKey, productID, null);
        }

        public void CreateProductKeyAsync(string machineName, string email, string masterKey, string productID, object userState)
        {
            if (CreateProductKeyOperationCompleted == null)
            {
                CreateProductKeyOperationCompleted = new SendOrPostCallback(OnCreateProductKeyOperationCompleted);
            }
            InvokeAsync("CreateProductKey", new object[] { machineName, email, masterKey, productID }, CreateProductKeyOperationCompleted, userState);
        }

        private void OnCreateProductKeyOperationCompleted(object arg)
        {
            if (CreateProductKeyCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                CreateProductKeyCompleted(this, new CreateProductKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://tempuri.org/CreateMasterKey", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int CreateMasterKey(string machineName, string email, string productID, string token, out string productKey)
        {
            object[] results = Invoke("CreateMasterKey", new object[] { machineName, email, productID, token });
            productKey = (string)results[1];
            return (int)results[0];
        }

        public void CreateMasterKeyAsync(string machineName, string email, string productID, string token)
        {
            CreateMasterKeyAsync(machineName, email, productID, token, null);
        }

        public void CreateMasterKeyAsync(string machineName, string email, string productID, string token, object userState)
        {
            if (CreateMasterKeyOperationCompleted == null)
            {
                CreateMasterKeyOperationCompleted = new SendOrPostCallback(OnCreateMasterKeyOperationCompleted);
            }
            InvokeAsync("CreateMasterKey", new object[] { machineName, email, productID, token }, CreateMasterKeyOperationCompleted, userState);
        }

        private void OnCreateMasterKeyOperationCompleted(object arg)
        {
            if (CreateMasterKeyCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                CreateMasterKeyCompleted(this, new CreateMasterKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://tempuri.org/ActivateKey", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int ActivateKey(string machineName, string email, string firstName, string lastName, string organisation, string regionCode, string productKey, string activationRequest, out string activationKey)
        {
            object[] results = Invoke("ActivateKey", new object[] { machineName, email, firstName, lastName, organisation, regionCode, productKey, activationRequest });
            activationKey = (string)results[1];
            return (int)results[0];
        }

        public void ActivateKeyAsync(string machineName, string email, string firstName, string lastName, string organisation, string regionCode, string productKey, string activationRequest)
        {
            ActivateKeyAsync(machineName, email, firstName, lastName, organisation, regionCode, productKey, activationRequest, null);
        }

        public void ActivateKeyAsync(string machineName, string email, string firstName, string lastName, string organisation, string regionCode, string productKey, string activationRequest, object userState)
        {
            if (ActivateKeyOperationCompleted == null)
            {
                ActivateKeyOperationCompleted = new SendOrPostCallback(OnActivateKeyOperationCompleted);
            }
            InvokeAsync("ActivateKey", new object[] { machineName, email, firstName, lastName, organisation, regionCode, productKey, activationRequest }, ActivateKeyOperationCompleted, userState);
        }

        private void OnActivateKeyOperationCompleted(object arg)
        {
            if (ActivateKeyCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                ActivateKeyCompleted(this, new ActivateKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://tempuri.org/ReleaseProductKey", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int ReleaseProductKey(string machineName, string email, string productKey, string installationID)
        {
            object[] results = Invoke("ReleaseProductKey", new object[] { machineName, email, productKey, installationID });
            return (int)results[0];
        }

        public void ReleaseProductKeyAsync(string machineName, string email, string productKey, string installationID)
        {
            ReleaseProductKeyAsync(machineName, email, productKey, installationID, null);
        }

        public void ReleaseProductKeyAsync(string machineName, string email, string productKey, string installationID, object userState)
        {
            if (ReleaseProductKeyOperationCompleted == null)
            {
                ReleaseProductKeyOperationCompleted = new SendOrPostCallback(OnReleaseProductKeyOperationCompleted);
            }
            InvokeAsync("ReleaseProductKey", new object[] { machineName, email, productKey, installationID }, ReleaseProductKeyOperationCompleted, userState);
        }

        private void OnReleaseProductKeyOperationCompleted(object arg)
        {
            if (ReleaseProductKeyCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                ReleaseProductKeyCompleted(this, new ReleaseProductKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://tempuri.org/ValidateKeys2", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int ValidateKeys2(string machineName, string email, string[] productKeys, string[] requests, out string[] responses)
        {
            object[] results = Invoke("ValidateKeys2", new object[] { machineName, email, productKeys, requests });
            responses = (string[])results[1];
            return (int)results[0];
        }

        public void ValidateKeys2Async(string machineName, string email, string[] productKeys, string[] requests)
        {
            ValidateKeys2Async(machineName, email, productKeys, requests, null);
        }

        public void ValidateKeys2Async(string machineName, string email, string[] productKeys, string[] requests, object userState)
        {
            if (ValidateKeys2OperationCompleted == null)
            {
                ValidateKeys2OperationCompleted = new SendOrPostCallback(OnValidateKeys2OperationCompleted);
            }
            InvokeAsync("ValidateKeys2", new object[] { machineName, email, productKeys, requests }, ValidateKeys2OperationCompleted, userState);
        }

        private void OnValidateKeys2OperationCompleted(object arg)
        {
            if (ValidateKeys2Completed != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                ValidateKeys2Completed(this, new ValidateKeys2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class TestConnectionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal TestConnectionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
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

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class CommandCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal CommandCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public int Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (int)results[0];
            }
        }

        public string Response
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (string)results[1];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class CreateProductKeyCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal CreateProductKeyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public int Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (int)results[0];
            }
        }

        public string ProductKey
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (string)results[1];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class CreateMasterKeyCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal CreateMasterKeyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public int Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (int)results[0];
            }
        }

        public string ProductKey
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (string)results[1];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ActivateKeyCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ActivateKeyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public int Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (int)results[0];
            }
        }

        public string ActivationKey
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (string)results[1];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ReleaseProductKeyCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ReleaseProductKeyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public int Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (int)results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateKeys2CompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ValidateKeys2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public int Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (int)results[0];
            }
        }

        public string[] Responses
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (string[])results[1];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class DeleteMessageCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal DeleteMessageCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class DownloadFile2CompletedEventArgs : AsyncCompletedEventArgs
    {
        internal DownloadFile2CompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetLatestPatch2CompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetLatestPatch2CompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetMessageCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetMessageCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetMessageListCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetMessageListCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetMessagesCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetMessagesCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetPatchList2CompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetPatchList2CompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetRegionsCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetRegionsCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class SetMessageCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal SetMessageCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class TestExceptionCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal TestExceptionCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class UndeleteMessageCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal UndeleteMessageCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class UpdateMessageCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal UpdateMessageCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.3190.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class UpdateProfileCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal UpdateProfileCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }
}
