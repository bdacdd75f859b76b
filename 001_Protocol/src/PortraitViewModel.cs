// The portrait panel shared by the name panels and the camera option view.
public class PortraitViewModel : ViewModel
{
}
