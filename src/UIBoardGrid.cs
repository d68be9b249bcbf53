/// <summary>
/// Board layout in world units: the margin at each screen side, a tile's size, and the gap between
/// tiles as 1 - GAP_SCALE of a tile (a quarter, as TargetWord lays out).
/// </summary>
public static class UIBoardGrid
{
	public const float UI_SCREEN_MARGIN = 0.5f;
	public const float BLOCK_SIZE = 1f;
	public const float GAP_SCALE = 0.75f;
}
