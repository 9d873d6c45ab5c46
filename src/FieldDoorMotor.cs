/*
 * Moves four door transforms between closed and open positions. Opening raises a rate from 0 to 1
 * at 1.32 per second (about 0.76 seconds) and sets each door to a base offset plus its open offset
 * times the rate. Closing runs the same rate down to 0.04, then creeps down at 0.1 per second
 * (about 0.4 more seconds) before snapping to rest. Phases block an open unless CLOSE and an
 * animated close unless OPEN.
 */
using UnityEngine;
using System.Collections;

public class FieldDoorMotor : MonoBehaviour {

  public Transform[] itsDoor = new Transform[4];

  /// <summary>
  /// Rest is the origin, while moving positions add a base with z of 0.1, so closed doors end 0.1
  /// lower in z than the zero-rate moving position.
  /// </summary>
  private readonly Vector3 itsRestPosition = Vector3.zero;
  private readonly Vector3 itsBasePosition = new Vector3(0.0f, 0.0f, 0.1f);
  private readonly Vector3[] itsOpenPosition = new Vector3[] {
    new Vector3(1.08f, 2.16f, 0.0f),
    new Vector3(2.16f, -1.08f, 1.1f),
    new Vector3(-2.16f, 1.08f, 0.0f),
    new Vector3(-1.08f, -2.16f, 0.0f)
  };

  private enum enumDoorPhase { CLOSE, OPENING, OPEN, CLOSING, }
  private enumDoorPhase itsDoorPhase;

  public void OpenDoor() {
    if(itsDoorPhase == enumDoorPhase.CLOSE) {
      itsDoorPhase = enumDoorPhase.OPENING;
      StartCoroutine("OpenDoorSequence");
    }
  }

  private IEnumerator OpenDoorSequence() {

    var theOpenRate = 0.0f;
    yield return null;

    AudioClipPlayer.PlayDoorMove();

    while(theOpenRate < 1.0f) {
      theOpenRate += 1.32f * Time.deltaTime;

      if(theOpenRate < 1.0f) {
        for(var a = 0;a < 4;a++) {
          itsDoor[a].localPosition = itsBasePosition + itsOpenPosition[a] * theOpenRate;
        }
      } else {
        for(var a = 0;a < 4;a++) {
          itsDoor[a].localPosition = itsBasePosition + itsOpenPosition[a];
        }
      }
      yield return null;
    }

    itsDoorPhase = enumDoorPhase.OPEN;
  }

  public void CloseDoor(bool theImmediateFlag) {
    if(theImmediateFlag) {
      CloseImmediate();
    } else if(itsDoorPhase == enumDoorPhase.OPEN) {
      itsDoorPhase = enumDoorPhase.CLOSING;
      StartCoroutine("CloseDoorSequence");
    }
  }

  private void CloseImmediate() {
    for(var a = 0;a < 4;a++) {
      itsDoor[a].localPosition = itsRestPosition;
    }

    itsDoorPhase = enumDoorPhase.CLOSE;
  }

  private IEnumerator CloseDoorSequence() {

    var theCloseRate = 1.0f;
    yield return null;

    AudioClipPlayer.PlayDoorMove();

    while(0.04f < theCloseRate) {
      theCloseRate -= 1.32f * Time.deltaTime;

      if(0.0f < theCloseRate) {
        for(var a = 0;a < 4;a++) {
          itsDoor[a].localPosition = itsBasePosition + itsOpenPosition[a] * theCloseRate;
        }
      } else {
        for(var a = 0;a < 4;a++) {
          itsDoor[a].localPosition = itsRestPosition;
        }
      }
      yield return null;
    }

    while(0.0f < theCloseRate) {
      theCloseRate -= Time.deltaTime * 0.1f;

      if(0.0f < theCloseRate) {
        for(var a = 0;a < 4;a++) {
          itsDoor[a].localPosition = itsBasePosition + itsOpenPosition[a] * theCloseRate;
        }
      } else {
        for(var a = 0;a < 4;a++) {
          itsDoor[a].localPosition = itsRestPosition;
        }
      }
      yield return null;
    }

    AudioClipPlayer.PlayDoorStop();

    itsDoorPhase = enumDoorPhase.CLOSE;
  }

  /// <summary>
  /// Both getters also serve as WaitUntil predicates in FeastAction.
  /// </summary>
  public bool RefClose() { return itsDoorPhase == enumDoorPhase.CLOSE; }
  public bool RefOpen() { return itsDoorPhase == enumDoorPhase.OPEN; }
}
