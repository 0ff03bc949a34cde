/*
 * Holds the device identifier, user name and password for a login as strings that start empty
 * rather than null. ToString lists each field after the type name.
 */
using System;

namespace Taldaria.Objects
{
    public class RequestLogin
    {
        public string DeviceIdentifier { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        public RequestLogin()
        {
            DeviceIdentifier = "";
            Username = "";
            Password = "";
        }

        public override string ToString()
        {
            return string.Format("Type:{0}. Device Identifier:{1}. Username:{2}. Password:{3}.", base.ToString(), this.DeviceIdentifier, this.Username, this.Password);
        }
    }
}
