/*
 * Names the two mail view modes; an unset field holds FolderStyle, which is zero.
 */
namespace Velnelin.Application.ObjectModel
{
	public enum MailViewMode
	{
		FolderStyle,
		FreeStyle
	}
}
