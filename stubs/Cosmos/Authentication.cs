// Stand-in for the BlastIQ cloud sign-in: any non-empty user name and password sign in; the session is kept in memory.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Cosmos.Authentication
{
    public enum LoginResultStatus { Success, Error, Cancelled }

    public class LoginResult
    {
        public LoginResultStatus Status { get; set; }
        public string Error { get; set; }
        public string UserName { get; set; }
        public string AccessToken { get; set; }
    }

    /// <summary>
    /// The cloud could not be reached.
    /// </summary>
    public class CosmosUnreachableException : Exception
    {
        public CosmosUnreachableException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    public class CosmosAuthenticator
    {
        public static CosmosAuthenticator Instance { get; } = new CosmosAuthenticator();

        /// <summary>
        /// The session of the user who signed in, or null.
        /// </summary>
        public LoginResult ActiveLogin { get; private set; }

        /// <summary>
        /// Signs in with the given name and password: any non-empty pair is accepted.
        /// </summary>
        public LoginResult Login(string userName, string password)
        {
            if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrEmpty(password))
            {
                return new LoginResult { Status = LoginResultStatus.Error, Error = "Enter your user name and password." };
            }
            ActiveLogin = new LoginResult { Status = LoginResultStatus.Success, UserName = userName.Trim(), AccessToken = Guid.NewGuid().ToString("N") };
            return ActiveLogin;
        }

        public void LogOff()
        {
            ActiveLogin = null;
        }

        public Task Logout()
        {
            LogOff();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Asks for a user name and password, unless a session is open.
        /// </summary>
        public Task<LoginResult> AuthenticateWithUserLogin(IWin32Window owner)
        {
            if (ActiveLogin != null)
            {
                return Task.FromResult(ActiveLogin);
            }
            using (var form = new Form { Text = "Sign in", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(320, 130), MinimizeBox = false, MaximizeBox = false })
            {
                var user = new TextBox { Name = "txtUser", Location = new Point(100, 12), Width = 200 };
                var password = new TextBox { Name = "txtPassword", Location = new Point(100, 44), Width = 200, UseSystemPasswordChar = true };
                var ok = new Button { Name = "btnSignIn", Text = "Sign in", Location = new Point(144, 86), DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Location = new Point(226, 86), DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] { new Label { Text = "User name", Location = new Point(12, 15), AutoSize = true }, user,
                    new Label { Text = "Password", Location = new Point(12, 47), AutoSize = true }, password, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return Task.FromResult(new LoginResult { Status = LoginResultStatus.Cancelled });
                }
                return Task.FromResult(Login(user.Text, password.Text));
            }
        }
    }
}
