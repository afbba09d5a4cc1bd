/*
 * Speeds up game time in steps while a rally continues and drops it back when a return fails. On
 * game start it records the current time scale as the base and starts a loop that raises the scale
 * by Percentage every PeriodInSecond real seconds. Missed returns, a serve request and an opponent
 * starting a serve reset the scale to that base without stopping the loop; outside a running game
 * they leave the scale alone. Finishing or interrupting the game stops the loop and sets the scale
 * to 1.
 */
using System.Collections;
using System.Collections.Generic;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.PingPongVR.Ball;
using Ru.Mirefen.PingPongVR.Network;
using Ru.Mirefen.Tools;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
  /// <summary>
  /// Время течет быстрее через определенное время игры, если мяч вернулся
  /// </summary>
  public class GamePlayTimeController : MonoBehaviour
  {
    public float PeriodInSecond = 10;
    [Range( 0, 1 )]
    public float Percentage = 0.01f;
    private float baseTimeScale;
    private bool isGameRunning;

    private NetworkGamePlayMessageDispatcher messageDispatcher;

    private void Start()
    {
      messageDispatcher = NetworkGamePlayMessageDispatcher.Instance;
      messageDispatcher.OnINeedServe += OnReturnFail;
      messageDispatcher.OnOpponentStartServe += OnReturnFail;
      PingPongBall.Instance.History.OnBotReturnFail += OnReturnFail;
      PingPongBall.Instance.History.OnPlayerReturnFail += OnReturnFail;

      GameControllerTool.SubscribeToGameController(
        onGameStart: OnGameStart,
        onGameFinish: OnGameFinish,
        onGameInterrupt: OnGameInterrupt
      );

      GameControllerTool.SubscribeToNetworkGameController(
        onGameStart: OnGameStart,
        onGameFinish: OnGameFinish,
        onGameInterrupt: OnGameInterrupt
      );
    }

    /// <summary>
    /// The loop keeps running, so growth starts again from this base.
    /// </summary>
    private void OnReturnFail()
    {
      if ( isGameRunning )
      {
        TimeScaleTool.TimeScale = baseTimeScale;
      }
    }

    private void OnGameInterrupt()
    {
      isGameRunning = false;
      StopAllCoroutines();
      TimeScaleTool.TimeScale = 1;
    }

    private void OnGameFinish( PlayerType arg0 )
    {
      isGameRunning = false;
      StopAllCoroutines();
      TimeScaleTool.TimeScale = 1;
    }

    private void OnGameStart()
    {
      // Taken before the loop starts, so the base contains no speed-up.
      baseTimeScale = TimeScaleTool.TimeScale;
      isGameRunning = true;
      StartCoroutine( ApplyTimeScaleRoutine() );
    }

    /// <summary>
    /// Growth compounds: from 1 with the defaults, the scale becomes 1.01 after 10 s and 1.0201
    /// after 20 s. WaitForSecondsRealtime keeps the step interval fixed in real time as the scale
    /// grows.
    /// </summary>
    IEnumerator ApplyTimeScaleRoutine()
    {
      while ( true )
      {
        yield return new WaitForSecondsRealtime( PeriodInSecond );
        TimeScaleTool.TimeScale *= ( 1 + Percentage );
      }
    }
  }
}
