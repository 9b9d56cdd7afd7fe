/*
 * List helpers. SortByTick orders names by the tick stored for each (same index), earliest first;
 * names with equal ticks keep their order.
 */
using System.Collections.Generic;
using System.Linq;

public class ArrayUtil {

	public static List<string> SortByTick(List<string> names, List<int> ticks) {
		return names.Select((name, i) => new { name, tick = ticks[i] })
			.OrderBy(pair => pair.tick)
			.Select(pair => pair.name)
			.ToList();
	}
}
