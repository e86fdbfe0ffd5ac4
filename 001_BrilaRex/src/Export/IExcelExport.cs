/*
 * A single-method export whose Run produces its result as a string.
 */
namespace BrilaRex.Export
{
	interface IExcelExport
	{
		string Run();
	}
}
