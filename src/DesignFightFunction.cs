using System.Collections.Generic;

// A fight function's table row: its values.
public class DesignFightFunction
{
	public List<decimal> _valueList = new List<decimal>();
}
