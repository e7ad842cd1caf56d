// Where the player shared the game (share-to-get-HP, MyShareCharge).
public enum SocialTypes
{
	Twitter,
	Line,
}
