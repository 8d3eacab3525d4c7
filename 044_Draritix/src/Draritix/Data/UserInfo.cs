/*
 * A plain holder for a user's name, email address and id, each a string in a private field behind
 * a get/set property.
 */
namespace Draritix.Data
{
    public class UserInfo
    {
        private string _username;
        private string _emailaddress;
        /// <summary>
        /// The id is kept as a string, and nothing here checks its form or that it is unique.
        /// </summary>
        private string _id;

        public UserInfo()
        {
        }

        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
            }
        }

        public string Emailaddress
        {
            get
            {
                return _emailaddress;
            }
            set
            {
                _emailaddress = value;
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
    }
}
