using com.almevan.servicesapi.messages;
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.application;
using com.almevan.mobile.ui;
using System.Collections.Generic;
using UIKit;

namespace com.almevan.mobile.data
{
    public class SignatureCaptureHandler : PhotoDataHandler
    {
        public ITextField tfPodName;
        public ITextField tfPodPieces;
        public ITextField tfPodWeight;
        public IChoiceBox cbWeightNumPieces;
        public IChoiceBox cbOrders;
        public String signatureData;

        // supporing document variables
        protected Vector vOrderDocs;

        /// <summary>
        /// What the signature is for: the stop, the job stops it is taken for, and the shortest
        /// signature data that counts as one.
        /// </summary>
        public SignatureFor createEventHandler = new SignatureFor();

        /// <summary>
        /// A signature of any length is taken while missing documents are ignored.
        /// </summary>
        protected bool bIgnoreMissingDoc = false;

        /// <summary>
        /// The signature's place in the screen's output, after one for each job stop.
        /// </summary>
        protected int getSignatureIndex(int numJobStops)
        {
            return numJobStops;
        }

        protected BrightpointUI getUI()
        {
            return app.getUI();
        }

        public virtual void initFields()
        {
            // not implmeneted in base because there currently are no implementing
            // or sub-classes that use this method of positing the fields
        }
		
        public virtual void initFields(String editedWeight, String editedPiecesDL, String editedPiecesPU)
        {
            // connects the items in the char boxes and text fields
            cbWeightNumPieces.addItem(PromptForPodInputState.POD_WEIGHT);
            cbWeightNumPieces.addItem(PromptForPodInputState.POD_NUM_PIECES);

            tfPodWeight.setText(editedWeight);
            tfPodPieces.setText((createEventHandler.stopitem.isPickupStop()?editedPiecesPU:editedPiecesDL));
        }

        public virtual void addDocument(OrderDocItem orderDoc)
        {
            vOrderDocs.addElement(orderDoc);
            cbOrders.addItem(orderDoc.@ref);

        }
		
        public void clearSignaturePad(ISignaturePad signaturePad)
        {
            signaturePad.clear();
        }
		
        public void declineToSign(Object stateConfig, Object stateOutput, ITabController tabController, ISignaturePad signaturePad)
        {
            ((Object[])stateOutput)[getSignatureIndex(createEventHandler.jobHandler.jobstops.size())] = "";
			
            transition(stateConfig, stateOutput, "", tabController);
			
            BrightpointHandler stateController = (BrightpointHandler)((Object[])stateConfig)[0];
            getUI().show1OptionYesNoNotice(TextProvider.getText(PromptStandardInputState.PROMPT_USER_DECLINE_TO_SIGN), PromptForPodInputState.CONFIRM_POD, new BrightpointHandler<string>((confirmResult) =>{
                if(confirmResult.Equals(PromptStandardInputState.PROMPT_OK))
                    stateController.handle(null);
                else if(confirmResult.Equals(PromptStandardInputState.PROMPT_CANCEL))
                    clearSignaturePad(signaturePad);
            }));
        }
		
        public void setSignatureDataInStateOutput(Object stateOutput)
        {
            ((Object[])stateOutput)[getSignatureIndex(createEventHandler.jobHandler.jobstops.size())] = signatureData;
        }
		
        public void transition(Object stateConfig, Object stateOutput, String _signatureData, ITabController tabController)
        {
            signatureData = _signatureData;

            // When missing documents are ignored, the signature is stored whatever its length,
            // including null.
            if(bIgnoreMissingDoc)       // captured docs now available and referenced in createEventHandler
            {
                setSignatureDataInStateOutput(stateOutput);
            }
            else if(signatureData != null && signatureData.Length > createEventHandler.supFormMinLen)
            {
                setSignatureDataInStateOutput(stateOutput);
            }
            else
            {
                // warn about legal/compliance issues
                //if the name is present, the whole supForm is subtmitted
                //if signature is not a reasonable length, pod name will not be submitted - the rest of the form sill will
                String msg = TextProvider.getText(3018);
                getUI().showPromptScreen(PromptStandardInputState.PROMPT_USER_MISSING_SIGNATURE, msg, PromptStandardInputState.noInputTableDefaultFlags, PromptStandardInputState.DEFAULT_NO);
            }
        }
    }

    public class SignatureFor
    {
        public StopItem stopitem;
        public JobHandler jobHandler = new JobHandler();
        public int supFormMinLen = 10;
    }

    public class JobHandler
    {
        public Vector jobstops = new Vector();
    }

    /// <summary>
    /// The POD's choices of what the weight field holds, and the notice that confirms it.
    /// </summary>
    public static class PromptForPodInputState
    {
        public const String POD_WEIGHT = PodHandler.LABEL_WEIGHT;
        public const String POD_NUM_PIECES = PodHandler.LABEL_NUM_PIECES;
        public const int CONFIRM_POD = 4;
    }
}
