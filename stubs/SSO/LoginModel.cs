// Stand-in for the company's single sign-on service (SSO.Ixvano): what its sign-in page posts.
namespace SSO.Ixvano.Models
{
    public class LoginModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ReturnUrl { get; set; }
    }
}
