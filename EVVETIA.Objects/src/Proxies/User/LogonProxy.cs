/*
 * Holds sign-in input: a required email and password, persistent-login and app flags, and a
 * ResponseProxy for the outcome.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace EVVETIA.Objects.Proxies.User
{
    public class LogonProxy
    {
        public Guid UserID { get; set; }

        [Required(ErrorMessage = "Please enter E-mail Address.")]
        [RegularExpression(@"^([a-zA-Z0-9_\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,4})+$", ErrorMessage = "Please enter an e-mail address.")]
        public string Email { get; set; }

        public bool IsApp { get; set; }

        [Required(ErrorMessage = "Please enter Password.")]
        public string Password { get; set; }
        public bool IsPersistent { get; set; }
        public ResponseProxy Response { set; get; }
        public string PlaneTextPassword { get; set; }
    }
}
