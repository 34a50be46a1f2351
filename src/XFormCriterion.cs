/*
 * Matches visitors by whether they submitted a chosen form this session. Subscribe hooks the
 * static ControlSetup event, which attaches an after-submit handler to each set-up form control; a
 * submission whose form id equals the selection stores its posted data in the session under
 * "Form_" plus that id, and IsMatch only checks that key for non-null.
 */
using System;
using System.Security.Principal;
using System.Web;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.XForms.WebControls;

namespace CriteriaPack.XFormsCriterion
{
    [VisitorGroupCriterion(
        Category = "Site Criteria",
        DisplayName = "Submitted Form",
        Description = "Criterion that checks if the visitor has submitted a specific xform in this session",
        LanguagePath = "/shell/cms/visitorgroups/criteria/xform")]
    public class XFormCriterion : CriterionBase<XFormModel>
    {
        public override bool IsMatch(IPrincipal principal, HttpContextBase httpContext)
        {
            // XOR pairs status with presence: HasSubmitted with the key set gives false ^ true, a
            // match; HasNotSubmitted without it gives true ^ false, a match; the other pairs give
            // false.
            if ((Model.SubmissionStatus == SubmissionStatus.HasNotSubmitted) ^
                (httpContext.Session["Form_" + Model.SelectedXForm] != null))
            {
                return true;
            }

            return false;
        }

        public override void Subscribe(ICriterionEvents criterionEvents)
        {
            XFormControl.ControlSetup += XFormControl_ControlSetup;
        }

        void XFormControl_ControlSetup(object sender, EventArgs e)
        {
            ((XFormControl)sender).AfterSubmitPostedData += XFormControl_AfterSubmitPostedData;
        }

        void XFormControl_AfterSubmitPostedData(object sender, SaveFormDataEventArgs e)
        {
            if (((XFormControl)sender).FormDefinition.Id.ToString() == Model.SelectedXForm)
            {
                HttpContext.Current.Session["Form_" + Model.SelectedXForm] = e.FormData;
            }
        }

        public override void Unsubscribe(ICriterionEvents criterionEvents)
        {
            XFormControl.ControlSetup -= XFormControl_ControlSetup;
        }
    }
}
