using System;
using System.Collections.Generic;
using WebApiAttributeDemo.DAL.Entities;

namespace WebApiAttributeDemo.DAL.Repository
{
    /// <summary>
    /// Abstraction of BlogRepository
    /// </summary>
    public interface IBlogRepository
    {
        /// <summary>
        /// Get ALL POSTS
        /// </summary>
        /// <returns></returns>
        IEnumerable<BlogPost> GetAll();

        /// <summary>
        /// Get Post by Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        BlogPost GetById(long id);

        /// <summary>
        /// Get Posts by Date
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        IEnumerable<BlogPost> GetByDate(DateTime date);

        /// <summary>
        /// Get post by Author
        /// </summary>
        /// <param name="author"></param>
        /// <returns></returns>
        IEnumerable<BlogPost> GetByAuthor(string author);

        /// <summary>
        /// Remove a post
        /// </summary>
        /// <param name="id"></param>
        void Delete(long id);

        /// <summary>
        /// Add a post
        /// </summary>
        /// <param name="post"></param>
        void Add(BlogPost post);

        /// <summary>
        /// Update a post
        /// </summary>
        /// <param name="post"></param>
        void Update(BlogPost post);
    }
}
