/*
 * Login scene controller that adds nothing to csSceneBase.
 */
using UnityEngine;

public class csLogin : csSceneBase {
}
