// The battle power distribution panel, opened from the character info panel.
public class BattlePowerDistributionViewModel : ViewModel
{
}
