/*
 * Runs each repository operation once on a post by Ann and prints what it gives. Update and delete
 * are checked by reading back through a new BlogRepository instead of the one that made the
 * change.
 */
using System;
using System.Data.Entity;
using System.Linq;
using WebApiAttributeDemo.DAL.Entities;
using WebApiAttributeDemo.DAL.Repository;

// This comes before any repository is built, because Entity Framework takes its configuration when
// a context is first used.
DbConfiguration.SetConfiguration(new SqlServerStandIn());
IBlogRepository repository = new BlogRepository();

var post = new BlogPost { Title = "Hello", Author = "Ann", Content = "First post" };
repository.Add(post);
Console.WriteLine($"Add: Id {post.Id}, created {post.CreatedOn}");
Console.WriteLine($"GetAll: {repository.GetAll().Count()} posts");
Console.WriteLine($"GetById: {repository.GetById(post.Id).Title}");
Console.WriteLine($"GetByAuthor: {repository.GetByAuthor("Ann").Count()} posts by Ann");
Console.WriteLine($"GetByDate: {repository.GetByDate(DateTime.Today).Count()} posts modified today");
// The replacement object carries the added post's CreatedOn and id, so only the title and content
// differ.
repository.Update(new BlogPost { Id = post.Id, Title = "Hello again", Author = "Ann", Content = "Edited", CreatedOn = post.CreatedOn });
Console.WriteLine($"Update: {new BlogRepository().GetById(post.Id).Title}");
repository.Delete(post.Id);
Console.WriteLine($"Delete: found after delete: {new BlogRepository().GetById(post.Id) != null}");
