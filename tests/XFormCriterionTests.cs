/*
 * One class, as the saved forms and ControlSetup are static.
 */
using System;
using System.Web;
using CriteriaPack.XFormsCriterion;
using EPiServer.XForms;
using EPiServer.XForms.WebControls;
using Xunit;
using static CriteriaPack.XFormsCriterion.SubmissionStatus;

/// <summary>
/// Checks the criterion pack against the stub CMS. The selection factory must list each saved form
/// by name and Guid, and Copy must give a separate but equal model. Submissions must reach the
/// session only for the selected form and only while subscribed. IsMatch must compare the status
/// with whether a value is stored for the form.
/// </summary>
public class XFormCriterionTests
{
    [Fact]
    public void ListsEverySavedForm()
    {
        var forms = new[] { new XForm { FormName = "A" }, new XForm { FormName = "B" } };
        Array.ForEach(forms, form => form.Save());
        var items = new FormSelectionFactory().GetSelectListItems(null);
        Assert.All(forms, f => Assert.Contains(items, i => i.Text == f.FormName && i.Value == f.Id.ToString()));
    }

    [Fact]
    public void CopyIsSeparate()
    {
        var model = new XFormModel { SubmissionStatus = HasNotSubmitted, SelectedXForm = "f" };
        Assert.NotSame(model, model.Copy());
        // Assert.Equivalent compares the two models member by member, so the copy must carry both
        // values, not just share a type.
        Assert.Equivalent(model, model.Copy(), true);
    }

    [Fact]
    public void RecordsTheSelectedFormWhileSubscribed()
    {
        var selected = new XForm();
        var criterion = new XFormCriterion { Model = new XFormModel { SelectedXForm = selected.Id.ToString() } };
        var session = (HttpContext.Current = Program.NewRequest()).Session;
        criterion.Subscribe(null);
        new XFormControl(new XForm()).Submit(1);
        Assert.Empty(session);
        new XFormControl(selected).Submit(1);
        // The key is "Form_" followed by the form's Guid, and the posted data is stored as the
        // value.
        Assert.Equal(1, session["Form_" + selected.Id]);
        criterion.Unsubscribe(null);
        // Clearing first means the final empty check only sees writes made after Unsubscribe.
        session.Clear();
        new XFormControl(selected).Submit(1);
        Assert.Empty(session);
    }

    [Theory]
    [InlineData(HasSubmitted, "x", true)]
    [InlineData(HasSubmitted, null, false)]
    [InlineData(HasNotSubmitted, "x", false)]
    [InlineData(HasNotSubmitted, null, true)]
    public void MatchesStatusAgainstSession(SubmissionStatus status, string stored, bool expected)
    {
        var context = Program.NewRequest();
        // A stored value stands for a visitor who submitted the form and null for one who did not,
        // which is what each row's expected result follows.
        context.Session["Form_f"] = stored;
        var criterion = new XFormCriterion { Model = new XFormModel { SubmissionStatus = status, SelectedXForm = "f" } };
        Assert.Equal(expected, criterion.IsMatch(null, new HttpContextWrapper(context)));
    }
}
