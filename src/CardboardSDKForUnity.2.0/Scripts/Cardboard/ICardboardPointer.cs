using UnityEngine;

/// <summary>
/// The pointer interface is used to interact with specific hit position chosen
/// by a pointer object.
/// 
/// Defines an interface that indicates an object may receive notifications when
/// the user gazes in specific direction and notifications.
/// </summary>
public interface ICardboardPointer {
  /// Called by CardboardHead when this pointer becomes the active pointer.
  /// Call CardboardHead.UpdatePointer() to switch to a different pointer.
  void OnGazeEnabled();

  /// Called by CardboardHead when another pointer becomes the active pointer.
  /// Guaranteed to be called before the new active pointer's OnGazeEnabled.
  void OnGazeDisabled();

  /// Called by CardboardHead when the user starts gazing towards a target
  /// object at the given intersection position.
  void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition);

  /// Called by CardboardHead as long as the user keeps gazing towards same
  /// direction.
  /// 
  /// Called approximately once per frame but may also be called out of band.
  void OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition);

  /// Called by CardboardHead when the user looks away from same direction.
  void OnGazeExit(Camera camera, GameObject targetObject);

  /// Called by CardboardHead when the user triggers while gazing towards a
  /// specific direction.
  void OnGazeTriggerStart(Camera camera);

  /// Called by CardboardHead when the user releases trigger while gazing
  /// towards a specific direction.
  void OnGazeTriggerEnd(Camera camera);
}
