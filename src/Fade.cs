/*
 * An empty animator state behaviour; it adds no callbacks or state.
 */
using UnityEngine;

public class Fade : StateMachineBehaviour {

}
