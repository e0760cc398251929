/*
 * Supplies a wizard entry that gives the designer a localized name, icons and wizard type, and on
 * invocation hands it a new, empty StiReport.
 */
namespace Stimulsoft.Client.Designer.Services
{
    public sealed class StiBlankDashboardWizardService : StiWizardService
    {
        #region Properties
        /// <summary>
        /// Looked up on every read rather than cached, from the "Wizards" localization group.
        /// </summary>
        public override string ServiceName =>
            Base.Localization.StiLocalization.Get("Wizards", "BlankDashboard");

        public override string ImagePath => @"/Stimulsoft.Client.Designer;component/Images/Wizards/BlankReport.png";

        public override string ImagePath_x2 => @"/Stimulsoft.Client.Designer;component/Images/Wizards/BlankReport_x2.png";

        public override Report.Wpf.StiDesignerWizardServiceType ServiceType => Report.Wpf.StiDesignerWizardServiceType.BlankDashboard;
        #endregion

        #region Methods
        public override void InvokeWizard(StiCloudDesignerControl designerControl)
        {
            // Nothing is added to the new report here; the designer gets it as created.
            designerControl.Report = new Stimulsoft.Report.StiReport();
        }
        #endregion
    }
}
