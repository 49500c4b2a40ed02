/*
 * Holds data-annotated models for users, protected resources and per-user rights. AspNetLogin
 * carries one user's account fields, role, lock state and a list of AspNetUserPermission rows.
 * Each permission row ties a UserID to a DataID with one integer flag per action.
 * AspNetUserAuthorization names a resource by DataID and, as an IAuthorizationRequirement, can be
 * handed to an authorization service.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.RazorPages;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;

namespace QXWebLib {
    public class AspNetLogin {
        [Key]
        [Required]
        [Display(Name = "ID")]
        public string ID { get; set; }

        [Required]
        [EmailAddress]
        [Display(Name = "Email")]
        public string Email { get; set; }

        [Required]
        [Display(Name = "First and family name")]
        public string Name { get; set; }

        [Required]
        [Display(Name = "User name")]
        public string UserName { get; set; }

        [Display(Name = "Phone number")]
        public string PhoneNumber { get; set; }

        [Required]
        [Display(Name = "Role")]
        public string Role { get; set; }

        /// <summary>
        /// Lock state is kept as an integer that starts at 0, while LockStatusText holds its
        /// display text separately.
        /// </summary>
        [Display(Name = "Lock")]
        public int Locked { get; set; } = 0;

        [Display(Name = "Lock status")]
        public string LockStatusText { get; set; }

        public ICollection<AspNetUserPermission> PermissionList { get; set; }
        
    }

    /// <summary>
    /// Identifies a protected resource by DataID; BasePageModelEx creates one per page with that
    /// page's DataID.
    /// </summary>
    public class AspNetUserAuthorization : IAuthorizationRequirement {
        [Required]
        [Key]
        [Display(Name ="DataID")]
        public string DataID { get; set; }

        [Required]
        [Display(Name = "Resource name")]
        public string Name { get; set; }

        [Display(Name = "Group")]
        public string Group { get; set; }

    }

    public  class AspNetUserPermission {
        [Required]
        [Key]
        [Display(Name = "ID")]
        public string ID { get; set; }
        public string DataID { get; set; }
        public string DataName { get; set; }
        public string UserID { get; set; }
        /// <summary>
        /// Rights of UserID on DataID, one integer per action: create, read, update, delete, cancel
        /// and export.
        /// </summary>
        public int IsCreate { get; set; }
        public int IsRead { get; set; }
        public int IsUpdate { get; set; }
        public int IsDelete { get; set; }
        public int IsCancel { get; set; }
        public int IsExport { get; set; }
    }
}
