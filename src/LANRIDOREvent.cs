using UnityEngine;

public class LANRIDOREvent {

	public static string NO_MONEY = "no_money"; // no money in inventory
	
	public static string CLOUD_LOAD_START = "cloud_load_start"; // when cloud data load is starting
	public static string CLOUD_LOADED = "cloud_loaded"; // cloud data loaded
	
	public static string BUY = "buy";

	public static string UPDATE_GUI = "update_gui";

}
