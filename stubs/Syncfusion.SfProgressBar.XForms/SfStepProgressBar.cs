// Stand-in for Syncfusion's step progress bar (assembly Syncfusion.SfProgressBar.XForms): a row
// of steps, each with a status and an image, and the styles of the steps by status.
using Xamarin.Forms;

namespace Syncfusion.XForms.ProgressBar
{
    public enum StepStatus
    {
        NotStarted,
        InProgress,
        Completed,
        Active
    }

    public class StepView : ContentView
    {
        public static readonly BindableProperty StatusProperty = BindableProperty.Create(nameof(Status), typeof(StepStatus), typeof(StepView), StepStatus.NotStarted);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(StepView), null);

        public StepStatus Status { get => (StepStatus)GetValue(StatusProperty); set => SetValue(StatusProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
    }

    /// <summary>How the steps of one status are drawn.</summary>
    public class StepStyle
    {
        public double MarkerSize { get; set; }
        public double MarkerContentSize { get; set; }
        public Color FontColor { get; set; }
        public Color MarkerFillColor { get; set; }
        public Color MarkerStrokeColor { get; set; }
        public Color ProgressLineColor { get; set; }
    }

    public class SfStepProgressBar : StackLayout
    {
        public double ProgressAnimationDuration { get; set; }
        public StepStyle NotStartedStepStyle { get; } = new StepStyle();
        public StepStyle InProgressStepStyle { get; } = new StepStyle();
        public StepStyle CompletedStepStyle { get; } = new StepStyle();

        public SfStepProgressBar()
        {
            Orientation = StackOrientation.Horizontal;
        }
    }
}
