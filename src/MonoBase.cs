/*
 * Base class whose empty virtual Execute is overridden by subclasses to receive dispatched events.
 */
using UnityEngine;

public class MonoBase : MonoBehaviour  {

	public virtual void Execute(int eventCode,object message){

	}
}
