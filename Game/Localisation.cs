/// <summary>
/// The texts of the menu's offers, in English.
/// </summary>
public class Localisation
{
	
	public static readonly Localisation Instance = new Localisation( );
	
	public string RateOffer = "Enjoying the game? Rate it and tell us!";
	public string FreeOffer = "Get free cash: try one of our offers!";
	public string VideoOffer = "Watch a short video for free cash?";
	
}
