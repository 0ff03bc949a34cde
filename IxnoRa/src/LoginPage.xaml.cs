/*
 * Shows a login form that prefills saved credentials when a stored device token and username
 * exist, then passes the entered credentials to Shared.DoLogin. On success, FinishLogin reads
 * Shared.usertype and Shared.usertoken. It then either opens MainPage and remembers the username
 * and token, or denies access and clears the stored settings.
 */
using System;
using System.Json;
using Plugin.Settings;
using Taldaria.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxnoRa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {

        public LoginPage()
        {
            InitializeComponent();
            Shared.usertoken = SettingsSave.DeviceToken;

            // Prefill happens only when both stored values are non-empty, so cleared settings
            // leave the fields blank.
            if ((Shared.usertoken != "") && (SettingsSave.Username != ""))
            {
                txtUserName.Text = SettingsSave.Username;
                txtPassword.Text = SettingsSave.Password;
            }
        }

        void btnForgot_ButtonClicked(object sender, EventArgs args)
        {
        }

        async void LogIn_ButtonClicked(object sender, EventArgs args)
        {
            bool resp = await Shared.DoLogin(txtUserName.Text, txtPassword.Text);

            if (resp == true)
            {
                FinishLogin();
            }
            else
            {
                DisplayAlert("Error", "Login Failed. Please check your username and password are correct and that you have an active internet connection.", "OK");
            }

           
        }

        void Remote_ButtonClicked(object sender, EventArgs args)
        {
        }

        protected void FinishLogin()
        {
            // Only these four user types reach MainPage; any other value, including null, falls to
            // the denial branch.
            if (Shared.usertype == "sales" || Shared.usertype == "battall"
                  || Shared.usertype == "battlow" || Shared.usertype == "battdead")
            {
                // The password is not kept: only the username and the device token are remembered.
                SettingsSave.Username = txtUserName.Text;
                SettingsSave.Password = null;
                SettingsSave.DeviceToken = Shared.usertoken;

                Application.Current.MainPage = new MainPage();

            }
            else{
                // Denial also empties the stored username, password and token, so the
                // constructor's prefill check fails next time.
                DisplayAlert("Error",
                             "User does not have access", "OK");

               // New logon required
                SettingsSave.Username = "";
                SettingsSave.Password = "";
                SettingsSave.DeviceToken = "";
            }
        }
    }
}
