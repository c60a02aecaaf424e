/*
 * User name and password sent to log in and get a session id.
 */
namespace com.galnotia.sw.model.client.system {
    public class Credential {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
