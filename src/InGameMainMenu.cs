/*
 * In-game pause menu: showing it pauses game and audio, closing it resumes them, and each button
 * closes the menu before acting.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameMainMenu : Window {
    public UIButton m_mainMenuButton = null;
    public UIButton m_worldMapButton = null;
    public UIButton m_resumeButton = null;
    public UIButton m_optionsButton = null;
    public InGameOptionsDialogIOS m_optionsDialogIOS = null;
    public InGameOptionsDialogPC m_optionsDialogPC = null;
    public Window m_mainMenuYesNoPrompt = null;
    public Window m_worldMapYesNoPrompt = null;

    public override void Awake()
    {
        base.Awake();

        // Input delegates
        m_mainMenuButton.SetInputDelegate(ButtonInputDelegate);
        m_worldMapButton.SetInputDelegate(ButtonInputDelegate);
        m_resumeButton.SetInputDelegate(ButtonInputDelegate);
        m_optionsButton.SetInputDelegate(ButtonInputDelegate);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        m_mainMenuButton = null;
        m_worldMapButton = null;
        m_resumeButton = null;
        m_optionsButton = null;
        m_optionsDialogIOS = null;
        m_optionsDialogPC = null;
        m_mainMenuYesNoPrompt = null;
        m_worldMapYesNoPrompt = null;
    }

    private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
    {
        if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (pointerInfo.targetObj == m_mainMenuButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();

                // The menu closes, resuming game and audio, before the main-menu prompt is shown
                // modally.
                CloseWindow();
                m_mainMenuYesNoPrompt.ShowWindow(true);
            }
            else if (pointerInfo.targetObj == m_worldMapButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();

                CloseWindow();
                m_worldMapYesNoPrompt.ShowWindow(true);
            }
            else if (pointerInfo.targetObj == m_optionsButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();

                CloseWindow();
                // The options button opens the PC options dialog.
                m_optionsDialogPC.ShowWindow(true);
            }
            else if (pointerInfo.targetObj == m_resumeButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();

                CloseWindow();
            }
        }
    }

    public override void ShowWindow(bool modal)
    {
        base.ShowWindow(modal);

        DefaultShowWindowTransition();

        Game.PauseGame();
        Game.PauseAudio();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        DefaultCloseWindowTransition();

        // Every close path, including the buttons that open prompts, resumes game and audio here.
        Game.ResumeGame();
        Game.ResumeAudio();
    }

    public void Update()
    {
        // Escape works as resume only while this window holds the top focus, so it doesn't close
        // the menu from under another window.
        if (Input.GetKeyDown(KeyCode.Escape) && InterfaceManager.Instance.HasTopFocus(gameObject) == true)
        {
            AudioManager.Instance.PlayDefaultButtonClick();

            CloseWindow();
        }
    }
}
