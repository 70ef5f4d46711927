/*
 * Menu slots by index, where int.MinValue and int.MaxValue mark the outermost left and right
 * positions.
 */
namespace Velnelin.Core {
	public enum MenuPositions {
		Leftmost = int.MinValue,
		RightMost = int.MaxValue,
		FileMenu = 0,
		ViewMenu = 1,
		EditMenu = 2,
		ActionsMenu = 3,
		ToolsMenu = 4
	}
}
