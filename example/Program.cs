/*
 * Does the host's part: saves forms, picks one, runs the criterion over one visitor's submissions.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using CriteriaPack.XFormsCriterion;
using EPiServer.XForms;
using EPiServer.XForms.WebControls;

/// <summary>
/// Runs the criterion from the command line. It saves one form per distinct name after the status,
/// then sets the model's selected id from the listed item named by the second argument. It
/// subscribes a criterion holding a copy of that model and submits each form named after it inside
/// a new request with a session. Finally it prints whether the criterion matches.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Enum.IsDefined with a string checks for an exact, case-sensitive member name, so a
        // misspelt status stops here instead of throwing in Enum.Parse below.
        if (args.Length < 2 || !Enum.IsDefined(typeof(SubmissionStatus), args[0]))
        {
            Console.WriteLine("usage: Example HasSubmitted|HasNotSubmitted form [submitted form...]");
            return;
        }

        foreach (var name in args.Skip(1).Distinct())
        {
            new XForm { FormName = name }.Save();
        }

        var items = new FormSelectionFactory().GetSelectListItems(typeof(string)).ToList();
        items.ForEach(item => Console.WriteLine(item.Text + " " + item.Value));
        var model = new XFormModel { SelectedXForm = items.First(item => item.Text == args[1]).Value };
        model.SubmissionStatus = (SubmissionStatus)Enum.Parse(typeof(SubmissionStatus), args[0]);
        var criterion = new XFormCriterion { Model = (XFormModel)model.Copy() };
        // Subscribing must come before any XFormControl is built, since each control raises the
        // static ControlSetup event only inside its constructor.
        criterion.Subscribe(null);
        HttpContext.Current = NewRequest();
        foreach (var name in args.Skip(2))
        {
            new XFormControl(XForm.GetForms().First(form => form.FormName == name)).Submit(name);
        }

        Console.WriteLine(criterion.IsMatch(null, new HttpContextWrapper(HttpContext.Current)));
        criterion.Unsubscribe(null);
    }

    public static HttpContext NewRequest()
    {
        var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(null));
        SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("session",
            new SessionStateItemCollection(), null, 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        return context;
    }
}
