// Shows or hides the transform (speed-up) button set; ActionViewsVisibleController drives it.
public class TransformActionViewModel : ViewModel
{
}
