/*
 * Whether the device can reach the network.
 */
using UnityEngine;

public class InternetUtils {

	public static bool isOnline {
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}
}
