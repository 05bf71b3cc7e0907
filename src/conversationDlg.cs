using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a line-by-line conversation while the player stands in its trigger, with text, speaker
/// name and audio indexed by count.
/// </summary>
public class conversationDlg : MonoBehaviour
{
    private AudioSource conversationAudio;
    private bool touched;
    /// <summary>
    /// Index of the next line to show; it runs from 0 to one past the end and is reset to 0 on
    /// close.
    /// </summary>
    private int count;
    
    /// <summary>
    /// Optional speaker names, matched to dialog by index; it may be shorter than dialog.
    /// </summary>
    public string[] dialogName;
    public string[] dialog;
    /// <summary>
    /// Optional clips, matched to dialog by index; lines past its end play no audio.
    /// </summary>
    public AudioClip[] scriptAudio;
    public bool dialogPausesGame;
    public bool showIndicator = true;                       // Whether or not to show the "new conversation indicator circle".
    public bool autoStartDialog;                            // Whether or not to auto start this dialog after the player got within the range of this.
    public bool repeatable = true;                          // Whether or not this dialog can be played multiple times.
    /// <summary>
    /// Set on every close; when repeatable is false, input is ignored from then on.
    /// </summary>
    public bool sent;
    public string pauseInput = "Pause";                     // Some scripts might want to override various inputs, for example the castle gate walkthrough wants to have the pause input be disabled.
    public string joyPauseInput = "Joy Pause";
    public string interactInput = "Interact";
    public string joyInteractInput = "Joy Interact";


    /// <summary>
    /// Runs in LateUpdate so button-up checks come after other scripts' Update this frame.
    /// </summary>
    public virtual void LateUpdate()
    {
        DialogUpdate();
    }
    
    // Check for dialog button presses and play the next lines if necessary.
    public virtual void DialogUpdate()
    {
        // Auto start fires once, on the first frame after the player enters range, and then turns
        // itself off.
        if (autoStartDialog && touched)
        {
            BeginDialog();
            GetNextLine();
            autoStartDialog = false;
        }
        else
        {
            if (repeatable || !sent)
                ConversationInput();

            // count passes dialog.Length only after one more advance past the last line, so the
            // window closes on the press after the last line is shown.
            if (count > dialog.Length)
                CloseDialog();
        }
    }
    
    // Check for input and open/close/continue dialog when player interacts.
    public virtual void ConversationInput()
    {
        if (touched)
        {
            // If pause key is pressed, pause dialog.
            if ((cInput.GetButtonUp(pauseInput) || cInput.GetButtonUp(joyPauseInput)) && gameController.conversationActive)
            {
                CloseDialog();
            }

            // Else if interact key is pressed, play next line.
            else if (cInput.GetButtonUp(interactInput) || cInput.GetButtonUp(joyInteractInput))
            {
                BeginDialog();
                GetNextLine();                          // Play the next line.
            }
        }
    }

    // Activate the dialog and pause the game.
    public virtual void BeginDialog()
    {
        // Taken here, as the gameController sets it in its own Start.
        if (gameController.Get())
            conversationAudio = gameController.Get().narrativeAudio;
        Pause();

        gameController.dialogue.SetActive(true);        // Open dialog.

        gameController.conversationActive = true;       // Let the gameController know we're having a conversation.

        // Stop the audio if it's still playing from last time.
        if (conversationAudio && conversationAudio.isPlaying)
            conversationAudio.Stop();
    }

    // Disable the dialog, resume a paused game, stop audio, and reset relevant items.
    public virtual void CloseDialog()
    {
        gameController.dialogue.SetActive(false);                           // Close dialog.
        
        gameController.conversationActive = false;                          // Let the gameController know we're no longer having a conversation.
        
        // After the press past the last line count is non-zero, so a finished conversation is also
        // reset to 0 here.
        if (count != 0)                                                     // Counter will be 0 if conversation is finished, 1 or greater otherwise. No need to reset if we're closing dialog after it's completed.
            count = 0;                                                      // Reset counter.
        
        if (showIndicator)                                                  // Don't turn it back on if we never showed it in the first place.
            gameController.Get().circle.SetActive(true);                    // Show the circle button.
        
        if (conversationAudio) 
        {   
            // Stop the audio.
            if (conversationAudio.isPlaying)    
                conversationAudio.Stop();
            
            // Disable the audio clip.
            if (conversationAudio.clip)         
                conversationAudio.clip = null;
        }

        // Clear the text
        gameController.dialogLabel.text = string.Empty;
        gameController.dialogNameLabel.text = string.Empty;

        // Set whether the dialog ended normally or was cut short by pause or by leaving range.
        sent = true;
        // Resume is paired with Pause through dialogPausesGame, so changing that flag
        // mid-conversation would unbalance them.
        Resume();
    }

    // If the dialog pauses the game...
    public virtual void Pause()
    {
        if (dialogPausesGame)
        {
            gameController.Get().Pause();                   // Pause the game.
            // Object highlights are hidden here, but Resume does not show them again.
            gameController.pauseMenu.SetActive(false);       // We don't want to show the player's object highlights (such as the carry ball) during a conversation.
            UICamera.selectedObject = null;                 // Deselect buttons (used during conversations w/ butcher in temple scene).
        }
    }

    // If the dialog paused the game...
    public virtual void Resume()
    {
        if (dialogPausesGame)
            gameController.Get().Resume();                  // Resume the game.
    }

    // Player entered range of dialog object...
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "playerCollider")
        {
            // Show the circle button.
            if (showIndicator)  
                gameController.Get().circle.SetActive(true);

            touched = true;
        }

    }

    // Player left range of dialog object...
    public virtual IEnumerator OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "playerCollider")
        {
            // Waits one frame before closing, which delays the close until the end of the frame.
            yield return new WaitForEndOfFrame();   // Needed for macs.
            if (gameController.conversationActive)
                CloseDialog();
            touched = false;

            // Hide the circle button.
            if (showIndicator)  
                gameController.Get().circle.SetActive(false);
        }
    }

    // Play the current line and advance to the next line on next call.
    public virtual void GetNextLine()
    {
        // If there's more audio to play, play it.
        if (count < scriptAudio.Length)
        {
            // If a different audio clip should be playing.
            if (conversationAudio.clip != scriptAudio[count])
            {
                // Set and play new audio clip.
                conversationAudio.clip = scriptAudio[count];
                // Each line's clip plays once. Pressing again on the same clip while it is still
                // playing stops it.
                conversationAudio.Play();
            }

            // Else if the same audio is still playing...
            else if (conversationAudio.isPlaying)
            {
                // Stop audio.
                conversationAudio.Stop();
            }
        }
        
        // If there's more dialog to show...
        if (count < dialog.Length)
        {
            // Hide circle indicator.
            if (showIndicator)
                gameController.Get().circle.SetActive(false);

            // If we're not on the same line (this gets around multiple calls, which seem to happen because we call it from other scripts as well)...
            if (gameController.dialogLabel.text != dialog[count])
            {
                // If the line is not blank...
                if (dialog[count] != string.Empty && dialog[count] != null)
                {
                    // Set the dialog front.
                    gameController.dialogLabel.text = dialog[count];

                    // Set the dialog, and the name, backgrounds.
                    if (count < dialogName.Length)
                    {
                        // A missing or empty name clears the name label, so an earlier speaker
                        // name never carries over.
                        if (dialogName[count] != string.Empty && dialogName[count] != null)
                            gameController.dialogNameLabel.text = dialogName[count];
                        else
                            gameController.dialogNameLabel.text = string.Empty;
                    }
                    else
                        gameController.dialogNameLabel.text = string.Empty;

                    // Show the finish line indicator (it's a different arrow).
                    if (count == dialog.Length - 1)
                    {                       
                        // The last line shows the down arrow; every other line shows the right
                        // arrow.
                        gameController.arrowR.SetActive(false);
                        gameController.arrowD.SetActive(true);
                    }

                    // Else show the next line indicator.
                    else
                    {
                        gameController.arrowR.SetActive(true);
                        gameController.arrowD.SetActive(false);
                    }
                }

                // Else this line is blank, so close the window; the counter stays at 0, so the
                // next conversation starts at the first line.
                else
                {
                    CloseDialog();
                    return;
                }
            }

        }

        // Advance the counter.
        count++;

        // Update the counter info text (it tells you which line things are on).
        gameController.dialogCountLabel.text = (count + " of " + dialog.Length);
    }


}
