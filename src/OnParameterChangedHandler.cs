/*
 * Defines a callback type that receives one PvGenParameter and returns nothing.
 */
namespace SellaVo
{
	public delegate void OnParameterChangedHandler(PvGenParameter aParameter);
}
