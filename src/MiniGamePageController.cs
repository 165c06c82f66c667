/// <summary>
/// Page controller for minigame pages, adding nothing to its base.
/// </summary>
public class MiniGamePageController : PageController {}
