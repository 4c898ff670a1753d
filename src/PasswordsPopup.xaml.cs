/*
 * Collects the passwords text in a dialog: OK sets DialogResult true and Cancel false, and each
 * closes the window, so a ShowDialog caller learns the choice and then reads Passwords.
 */
using System.Windows;

namespace Dorrovia
{
    public partial class PasswordsPopup : Window
    {
        public PasswordsPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// What was typed; MainWindow compares it with the stored "passwords".
        /// </summary>
        public string Passwords => passwordBox.Password;

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
