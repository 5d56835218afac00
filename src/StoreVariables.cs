/*
 * Holds one static store page address; the empty constructor does nothing.
 */
using UnityEngine;

public class StoreVariables {

public StoreVariables(){

}

	public static string gameURL="https://play.google.com/store/apps/details?id=com.velrinor.carrun";
}
