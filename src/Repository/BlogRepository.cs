using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using WebApiAttributeDemo.DAL.Entities;

namespace WebApiAttributeDemo.DAL.Repository
{
    /// <summary>
    /// Blog grud operations
    /// </summary>
    public class BlogRepository : IBlogRepository
    {

        /// <summary>
        /// Ef db context
        /// </summary>
        private readonly BlogContext _context;

        public BlogRepository()
        {
            // The context lives as long as this repository, so loaded posts stay tracked between
            // calls.
            _context= new BlogContext();
        }

        /// <summary>
        /// Get All Posts
        /// </summary>
        /// <returns></returns>
        public IEnumerable<BlogPost> GetAll()
        {
            // Returned unmaterialized; each enumeration queries the database again.
            return _context.BlogPosts;
        }

        /// <summary>
        /// Get post by Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BlogPost GetById(long id)
        {
            // Returns null when no row matches.
            return _context.BlogPosts.SingleOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Get Post by Date
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public IEnumerable<BlogPost> GetByDate(DateTime date)
        {
            // DateDiff counts day boundaries, so zero means the same calendar day: 09:00 and 23:59
            // on one date match. Runs only inside a SQL query.
            return _context.BlogPosts.Where(x => SqlFunctions.DateDiff("dd", date, x.ModifiedOn) == 0);
        }

        /// <summary>
        /// Get post by Author
        /// </summary>
        /// <param name="author"></param>
        /// <returns></returns>
        public IEnumerable<BlogPost> GetByAuthor(string author)
        {
            return _context.BlogPosts.Where(x => x.Author == author);
        }

        /// <summary>
        /// Remove post 
        /// </summary>
        /// <param name="id"></param>
        public void Delete(long id)
        {
            var post = GetById(id);
            if (post != null)
            {
                // A missing id removes nothing.
                _context.BlogPosts.Remove(post);
            }
            _context.SaveChanges();
        }

        /// <summary>
        /// Add Post
        /// </summary>
        /// <param name="post"></param>
        public void Add(BlogPost post)
        {
            post.CreatedOn = DateTime.Now;
            post.ModifiedOn = DateTime.Now;
            _context.BlogPosts.Add(post);
            _context.SaveChanges();
        }

        /// <summary>
        /// Update post
        /// </summary>
        /// <param name="post"></param>
        public void Update(BlogPost post)
        {
            // Stamped before copying so the new time reaches the tracked row.
            post.ModifiedOn = DateTime.Now;
            
            var item = GetById(post.Id);
            if (item != null)
            {
                // SetValues copies every scalar property from the given post; the stored CreatedOn stays.
                post.CreatedOn = item.CreatedOn;
                _context.Entry(item).CurrentValues.SetValues(post);
                _context.SaveChanges();
            }

            _context.SaveChanges();
        }
    }
}
