namespace tactical.menu
{
	/// <summary>
	/// A variant of the top bar (currency bar, weapon-view bar) that MenuManager shows one at a
	/// time.
	/// </summary>
	public class TopMenu : Menu
	{
	}
}
