using System;
using System.Data.Entity;
using System.Linq;
using WebApiAttributeDemo.DAL.Entities;
using WebApiAttributeDemo.DAL.Repository;
using Xunit;

public class BlogRepositoryTests
{
    static BlogRepositoryTests()
    {
        DbConfiguration.SetConfiguration(new SqlServerStandIn());
    }

    // The database file outlives a run, so each post gets an author of its own.
    private static BlogPost Add()
    {
        var post = new BlogPost { Title = "Title", Author = Guid.NewGuid().ToString(), Content = "Content" };
        new BlogRepository().Add(post);
        return post;
    }

    [Fact]
    public void Add_StampsTimesAndGetsId()
    {
        var before = DateTime.Now;
        var post = Add();

        var stored = new BlogRepository().GetById(post.Id);
        Assert.Equal(post.Author, stored.Author);
        // The window is bounded by the time read before Add and the time read now, so both stamps
        // must come from the clock during Add.
        Assert.InRange(stored.CreatedOn, before, DateTime.Now);
        Assert.InRange(stored.ModifiedOn, before, DateTime.Now);
    }

    [Fact]
    public void GetAll_ListsAddedPosts()
    {
        var post = Add();

        Assert.Contains(new BlogRepository().GetAll(), x => x.Id == post.Id);
    }

    [Fact]
    public void GetById_GivesNullForAbsentId()
    {
        var post = Add();

        Assert.Equal(post.Author, new BlogRepository().GetById(post.Id).Author);
        Assert.Null(new BlogRepository().GetById(-1));
    }

    [Fact]
    public void GetByAuthor_ListsOnlyThatAuthorsPosts()
    {
        var post = Add();
        Add();

        // The second Add gets a different GUID author, so exactly one id, the first post's, is
        // expected.
        Assert.Equal(new[] { post.Id }, new BlogRepository().GetByAuthor(post.Author).Select(x => x.Id));
    }

    [Fact]
    public void GetByDate_MatchesTheSameCalendarDayOnly()
    {
        var post = Add();
        var repository = new BlogRepository();

        Assert.Contains(repository.GetByDate(post.ModifiedOn.Date), x => x.Id == post.Id);
        // One minute before midnight of the post's day, such as 23:59 the day before, is a
        // different calendar day. So the post must not match, even though the gap is under a day.
        Assert.DoesNotContain(repository.GetByDate(post.ModifiedOn.Date.AddMinutes(-1)), x => x.Id == post.Id);
    }

    [Fact]
    public void Update_StampsModifiedOnAndCopiesFieldsButCreatedOn()
    {
        var post = Add();

        // CreatedOn is left at its default here, so the later equality shows that Update keeps the
        // stored value instead of copying this one.
        new BlogRepository().Update(new BlogPost { Id = post.Id, Title = "New", Author = post.Author, Content = "New" });

        var stored = new BlogRepository().GetById(post.Id);
        Assert.Equal("New", stored.Title);
        Assert.Equal("New", stored.Content);
        Assert.True(stored.ModifiedOn > post.ModifiedOn);
        Assert.Equal(post.CreatedOn, stored.CreatedOn);
    }

    [Fact]
    public void Update_ChangesNothingForAbsentId()
    {
        var author = Guid.NewGuid().ToString();

        // If an update of id -1 inserted a row, GetByAuthor with this fresh author would find it.
        new BlogRepository().Update(new BlogPost { Id = -1, Author = author });

        Assert.Empty(new BlogRepository().GetByAuthor(author));
    }

    [Fact]
    public void Delete_RemovesPostAndNothingForAbsentId()
    {
        var post = Add();

        new BlogRepository().Delete(-1);
        Assert.NotNull(new BlogRepository().GetById(post.Id));

        new BlogRepository().Delete(post.Id);
        Assert.Null(new BlogRepository().GetById(post.Id));
    }
}
