/*
 * Checks a login against one fixed user name and a stored salted SHA-512 hash.
 */
using System.Security.Cryptography;
using System.Text;

namespace Laser_GUI_.Properties
{
    class PasswordManager
    {
        private const string CorrectUsername = "admin";
        private const string CorrectPasswordHash = "<PASSWORD_SHA512_HEX>";
        private const string Salt = "<PASSWORD_SALT>";

        public bool IsValidUser(string username, string password)
        {
            // The salt is appended after the password before UTF-8 encoding. Comparison is exact
            // string equality, so the stored hash must be this digest written as 128 lowercase hex
            // characters.
            string hashedPassword = HashPassword(password, Salt);
            return username == CorrectUsername && hashedPassword == CorrectPasswordHash;
        }

        private string HashPassword(string password, string salt)
        {
            using (SHA512 sha512 = SHA512.Create())
            {
                byte[] saltedPasswordBytes = Encoding.UTF8.GetBytes(password + salt);
                byte[] saltedPasswordHash = sha512.ComputeHash(saltedPasswordBytes);

                StringBuilder builder = new StringBuilder();
                foreach (byte b in saltedPasswordHash)
                {
                    // x2 writes two lowercase digits per byte, e.g. 10 becomes 0a.
                    builder.Append(b.ToString("x2"));
                }

                return builder.ToString();
            }
        }
    }
}
