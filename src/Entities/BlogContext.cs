/*
 * Entity Framework context that exposes stored blog posts as one queryable set.
 */
using System.Data.Entity;

namespace WebApiAttributeDemo.DAL.Entities
{
    public class BlogContext : DbContext
    {
        public DbSet<BlogPost> BlogPosts { get; set; }
    }
}
