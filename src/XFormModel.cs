/*
 * Holds the editor's settings for the submitted-form rule: a required submission status and a
 * required form id kept as a string. The editor's form list comes from XForm.GetForms, each form
 * shown by name with its id as the stored value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ComponentModel.DataAnnotations;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.XForms;
using EPiServer.Web.Mvc.VisitorGroups;
using System.Web.Mvc;

namespace CriteriaPack.XFormsCriterion
{
    public enum SubmissionStatus
    {
        HasSubmitted,
        HasNotSubmitted
    }

    public class XFormModel : CriterionModelBase
    {
        [DojoWidget(SelectionFactoryType = typeof(EnumSelectionFactory),
            LabelTranslationKey = "/shell/cms/visitorgroups/criteria/xform/submissionstatus",
            AdditionalOptions = "{ selectOnClick: true }")]
        [Required]
        public SubmissionStatus SubmissionStatus { get; set; }

        [DojoWidget(SelectionFactoryType = typeof(FormSelectionFactory),
            LabelTranslationKey = "/shell/cms/visitorgroups/criteria/xform/selectedxform",
            AdditionalOptions = "{ selectOnClick: true }")]
        [Required]
        public string SelectedXForm { get; set; }

        public override ICriterionModel Copy()
        {
            return ShallowCopy();
        }
    }

    public class FormSelectionFactory : ISelectionFactory
    {
        public IEnumerable<SelectListItem> GetSelectListItems(Type property)
        {
            // Value uses Id.ToString(), the same text the criterion builds from a submitted form's
            // definition id, so both formats must stay in step for a match.
            return from xf in XForm.GetForms()
                   select new SelectListItem
                   {
                       Text = xf.FormName,
                       Value = xf.Id.ToString()
                   };
        }
    }
}
