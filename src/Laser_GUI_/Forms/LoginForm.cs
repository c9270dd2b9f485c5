/*
 * Shows a login window where the user name is fixed and read-only and only the password is typed.
 * Clicking Login checks the pair through PasswordManager, shows a green or red status line, and
 * raises LoginSuccessfulEvent on success. The PasswordManager is created in the Load handler, so
 * the check depends on Load having run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Laser_GUI_.Properties;

namespace Laser_GUI_.Forms
{
    public class LoginForm : Form
    {
        private PasswordManager passwordManager;

        private System.ComponentModel.IContainer components = null;
        private Label LoginLable;
        private Label PwdLable;
        private TextBox textBox_Login;
        private TextBox textBox_Pwd;
        private Button button_Login;
        private TextBox textBoxLogin_Info;

        public LoginForm()
        {
            InitializeComponent();
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            this.BackColor = Color.FromArgb(32, 70, 130);

            // The read-only box always submits this name.
            textBox_Login.Text = "admin";
            textBoxLogin_Info.BackColor = Color.FromArgb(32, 70, 130);
            textBoxLogin_Info.ForeColor = Color.Red;

            passwordManager = new PasswordManager();
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            string user = textBox_Login.Text;
            string password = textBox_Pwd.Text;

            if (passwordManager.IsValidUser(user, password))
            {
                textBoxLogin_Info.ForeColor = Color.LightGreen;
                textBoxLogin_Info.Text = "Success";

                // The form neither closes nor hides itself; subscribers decide what follows, and
                // with no subscriber nothing happens beyond the status text.
                LoginSuccessfulEvent?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                textBoxLogin_Info.ForeColor = Color.Red;
                textBoxLogin_Info.Text = "User authentication failed";
            }
        }

        public event EventHandler LoginSuccessfulEvent;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.LoginLable = new Label();
            this.PwdLable = new Label();
            this.textBox_Login = new TextBox();
            this.textBox_Pwd = new TextBox();
            this.button_Login = new Button();
            this.textBoxLogin_Info = new TextBox();
            this.SuspendLayout();
            // 
            // LoginLable
            // 
            this.LoginLable.AutoSize = true;
            this.LoginLable.ForeColor = Color.LightGray;
            this.LoginLable.Location = new Point(45, 31);
            this.LoginLable.Name = "LoginLable";
            this.LoginLable.Size = new Size(40, 15);
            this.LoginLable.TabIndex = 0;
            this.LoginLable.Text = "Login:";
            // 
            // PwdLable
            // 
            this.PwdLable.AutoSize = true;
            this.PwdLable.ForeColor = Color.LightGray;
            this.PwdLable.Location = new Point(25, 63);
            this.PwdLable.Name = "PwdLable";
            this.PwdLable.Size = new Size(60, 15);
            this.PwdLable.TabIndex = 1;
            this.PwdLable.Text = "Password:";
            // 
            // textBox_Login
            // 
            this.textBox_Login.Location = new Point(91, 28);
            this.textBox_Login.Name = "textBox_Login";
            this.textBox_Login.ReadOnly = true;
            this.textBox_Login.Size = new Size(155, 23);
            this.textBox_Login.TabIndex = 2;
            // 
            // textBox_Pwd
            // 
            this.textBox_Pwd.Location = new Point(91, 60);
            this.textBox_Pwd.Name = "textBox_Pwd";
            this.textBox_Pwd.Size = new Size(155, 23);
            this.textBox_Pwd.TabIndex = 3;
            // 
            // button_Login
            // 
            this.button_Login.Location = new Point(104, 112);
            this.button_Login.Name = "button_Login";
            this.button_Login.Size = new Size(75, 23);
            this.button_Login.TabIndex = 4;
            this.button_Login.Text = "Login";
            this.button_Login.UseVisualStyleBackColor = true;
            this.button_Login.Click += new EventHandler(this.buttonLogin_Click);
            // 
            // textBoxLogin_Info
            // 
            this.textBoxLogin_Info.BorderStyle = BorderStyle.None;
            this.textBoxLogin_Info.Location = new Point(91, 84);
            this.textBoxLogin_Info.Name = "textBoxLogin_Info";
            this.textBoxLogin_Info.ReadOnly = true;
            this.textBoxLogin_Info.Size = new Size(155, 16);
            this.textBoxLogin_Info.TabIndex = 5;
            // 
            // LoginForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(280, 156);
            this.Controls.Add(this.textBoxLogin_Info);
            this.Controls.Add(this.button_Login);
            this.Controls.Add(this.textBox_Pwd);
            this.Controls.Add(this.textBox_Login);
            this.Controls.Add(this.PwdLable);
            this.Controls.Add(this.LoginLable);
            this.Name = "LoginForm";
            this.Text = "LoginForm";
            this.Load += new EventHandler(this.LoginForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
