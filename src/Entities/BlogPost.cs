/*
 * Blog post record stored and queried through the context's BlogPosts set.
 */
using System;
using Microsoft.Build.Framework;

namespace WebApiAttributeDemo.DAL.Entities
{
    public class BlogPost
    {
        [Required]
        public long Id { get; set; }

        public string Title { get; set; }

        public string Author { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Stamped with the local time on add and carried over unchanged on update.
        /// </summary>
        public DateTime CreatedOn { get; set; }

        public DateTime ModifiedOn { get; set; }
    }
}
