/*
 * A plain stand-in for the CMS APIs that the criterion and the example call.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;

namespace EPiServer.Personalization.VisitorGroups
{
    public class VisitorGroupCriterionAttribute : Attribute
    {
        public string Category, DisplayName, Description, LanguagePath;
    }

    /// <summary>
    /// This stub declares no events, unlike the CMS interface, which lets criteria subscribe to
    /// visitor events such as a session starting.
    /// </summary>
    public interface ICriterionEvents
    {
    }

    public interface ICriterionModel
    {
        ICriterionModel Copy();
    }

    public abstract class CriterionModelBase : ICriterionModel
    {
        public abstract ICriterionModel Copy();

        protected ICriterionModel ShallowCopy()
        {
            return (ICriterionModel)MemberwiseClone();
        }
    }

    public abstract class CriterionBase<TModel>
    {
        public TModel Model { get; set; }

        public abstract bool IsMatch(IPrincipal principal, HttpContextBase httpContext);

        public abstract void Subscribe(ICriterionEvents criterionEvents);
        public abstract void Unsubscribe(ICriterionEvents criterionEvents);
    }

    public interface ISelectionFactory
    {
        IEnumerable<SelectListItem> GetSelectListItems(Type property);
    }

    /// <summary>
    /// Empty here, whereas the CMS class builds dropdown items from an enum's values.
    /// </summary>
    public class EnumSelectionFactory
    {
    }
}

namespace EPiServer.Web.Mvc.VisitorGroups
{
    public class DojoWidgetAttribute : Attribute
    {
        public Type SelectionFactoryType;
        public string LabelTranslationKey, AdditionalOptions;
    }
}

namespace EPiServer.XForms
{
    public class XForm
    {
        static readonly List<XForm> Saved = new List<XForm>();

        public Guid Id { get; } = Guid.NewGuid();
        public string FormName;

        public void Save()
        {
            Saved.Add(this);
        }

        public static IEnumerable<XForm> GetForms()
        {
            return Saved;
        }
    }
}

namespace EPiServer.XForms.WebControls
{
    public class SaveFormDataEventArgs : EventArgs
    {
        public object FormData;
    }

    public class XFormControl
    {
        public static event EventHandler ControlSetup;
        public event EventHandler<SaveFormDataEventArgs> AfterSubmitPostedData;
        public XForm FormDefinition { get; }

        public XFormControl(XForm formDefinition)
        {
            FormDefinition = formDefinition;
            ControlSetup?.Invoke(this, EventArgs.Empty);
        }

        public void Submit(object postedData)
        {
            AfterSubmitPostedData?.Invoke(this, new SaveFormDataEventArgs { FormData = postedData });
        }
    }
}
