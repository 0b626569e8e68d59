/*
 * Holds a screenshot camera, a preview material and a reveal-on-save flag, and runs in edit mode
 * as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MC_CreateMatCap : MonoBehaviour {

	public Camera screenshotCamera;

	public Material previewMaterial;

	[Tooltip("View the saved PNG in the file browser on save")]
	public bool revealOnSave = true;
	
}
