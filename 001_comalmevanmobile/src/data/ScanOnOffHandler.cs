/*
 * Drives a scan-on/scan-off screen for one stop. setStateInput reads the menu or return string,
 * sets the scan and prompt modes, reloads the stop's pieces into a CreateEventHandler and rebuilds
 * hPieceReferences, keyed by the cleaned container and piece references. A reference in
 * tfPieceReference goes through processScanOnOff, which looks it up and hands a result code to
 * processMatch. processMatch then creates an event through createEvent, shows a duplicate or
 * not-found alert, or asks whether to add the piece. createEventHandler is replaced on every
 * setStateInput and processScanOnOff call, and the UI controls must be assigned before either is
 * used.
 */
using com.almevan.servicesapi.messages;
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.application;
using com.almevan.mobile.ui;
using System.Collections.Generic;
using UIKit;

namespace com.almevan.mobile.data
{
	public class ScanOnOffHandler : DataHandler
	{
		/// <summary>
		/// Passed to loadPiecesFromStopItem by both setStateInput and processScanOnOff.
		/// </summary>
		protected const bool bUsePieceRefHashTable = true;
        /// <summary>
        /// Values of scanMode; setStateInput picks off for a delivery stop type or Scan Off Add,
        /// and on for anything else.
        /// </summary>
        public const int MODE_SCAN_OFF = 0;
        public const int MODE_SCAN_ON = 1;
        /// <summary>
        /// Values of promptMode. setStateInput only ever sets ADD or MATCH; processPieceNotFound
        /// and processMatch test the other values.
        /// </summary>
        public const int PROMPT_MODE_MATCH = 0;
        public const int PROMPT_MODE_ADD = 1;
        public const int PROMPT_MODE_MATCH_ASK_ADD = 2;
		public const int PROMPT_MODE_MATCH_AUTO_ADD = 3;
		public const int PROMPT_MODE_MATCH_ALWAYS_ADD = 4;
		public const int PROMPT_MODE_MATCH_NEVER_ADD = 5;
        public const int PROMPT_MODE_CREATE = 6;
        public const int CONTAINER_REF = 0;
        public const int PIECE_REF = 1;
        /// <summary>
        /// Result codes passed to processMatch. processScanOnOff produces only PIECE_NOT_FOUND,
        /// PROCESSED_PIECE and PIECE_ALREADY_PROCESSED, and processMatch has no branch for
        /// PIECE_FORMAT_INVALID.
        /// </summary>
        public const int PIECE_NOT_FOUND = 0;
        public const int PROCESSED_PIECE = 1;
        public const int PIECE_ALREADY_PROCESSED = 2;
		public const int NO_DUPLICATES = 3;
		public const int PIECE_FORMAT_INVALID = 4;


		public IUI ui;
        protected CreateEventHandler createEventHandler;
        protected IRegularExpression regExPieceFormatID1;
        protected IRegularExpression regExPieceFormatID3;
        /// <summary>
        /// Maps an event type string to its piece-format pattern; loadStateInput builds it once,
        /// and a later entry with the same first event type overwrites an earlier one.
        /// </summary>
        protected Hashtable hRegExPieceFormatID4;

        protected int scanMode;
        protected int promptMode;
        /// <summary>
        /// Set by setStateInput: the action is always ACTION_SCANNED, and the status is loaded for
        /// scan-on or delivered for scan-off.
        /// </summary>
        protected string scanModePieceAction;
        protected string scanModePieceActionStatus;
		/// <summary>
		/// Gates the add prompt for the AUTO_ADD and ALWAYS_ADD prompt modes in
		/// processPieceNotFound.
		/// </summary>
		public bool bAutoAdd;

        /// <summary>
        /// The values stored are the PieceItem objects themselves, each under the Log.clean form of
        /// its container and piece references.
        /// </summary>
        protected Hashtable hPieceReferences;       // maps piece references to indices in job stops array
        private bool bPieceFormatIdSpecified;       // true if either regExPieceFormatID1 or regExPieceFormatID3 are specified
        /// <summary>
        /// Starts as the number of job stops (loadStateInput) and is replaced by updateLastN.
        /// </summary>
        public int displayScannedMax;

        protected ButtonListener pieceRefFocusListener;
        /// <summary>
        /// setStateInput passes this field on to processScanOnOff, and createEvent forwards it to
        /// the event.
        /// </summary>
        public bool bFromBarcodeScanner;     // true if processPieceRef invoked from "Barcode" button - false if from "Go!" button
        protected string currentBarcodeScan;    // used to maintain continuity between successive scans to tokenize partial scans of long piece numbers

        public ITextField tfPieceReference;
        public ITextField tfPieceQuantity;
        public IChoiceBox cbPieceType;
        public IChoiceBox cbEventType;
        public IChoiceBox cbScanned;
        public IChoiceBox cbMissingPieces;
		
        /// <summary>
        /// Expects an Object[] with at least getNumParams() entries: [0] and [1] are choice box
        /// indexes as strings, and [2] is a nested array of scan parameters read at fixed
        /// positions. A shorter array does nothing beyond the base call. createEventHandler must
        /// already exist, because hashPieceReferences and the job stop count dereference it.
        /// </summary>
        public virtual void loadStateInput(Object stateInput)
        {
            base.loadStateInput(stateInput);
			
            Object[] paramValues = (Object[])stateInput;
            if(paramValues.Length >= getNumParams())
            {
                setChoiceboxIndex(cbPieceType, paramValues[0]);
                setChoiceboxIndex(cbEventType, paramValues[1]);
				
                // Lets other code send focus back to the reference field.
                this.pieceRefFocusListener = new ButtonListener(data => tfPieceReference.setFocus());
                Object[] paramValues2 = (Object[])paramValues[2];
				
                // Fixed positions in the nested array; a value of another type throws an
                // InvalidCastException here.
                currentBarcodeScan = (string)paramValues2[84];      // from scanProcessorDelegate
                this.bFromBarcodeScanner = (bool)paramValues2[85];      // from scanProcessorDelegate
				
                if(paramValues2[50] != null)    // ePiece regExPieceFormatID1
                {
                    if(Log.DEBUG) { Log.write("StopScanOnOffInputState: ePieceRegExID1 Validator: " + paramValues2[50]); }
                    // A pattern is compiled only while the field is still null, so the first
                    // load's pattern is kept on later loads.
                    if(this.regExPieceFormatID1 == null)       // if not already created (rare), we'll create it now
                    {
                        this.regExPieceFormatID1 = RegularExpressionFactory.createRegularExpression((string)paramValues2[50]);
                    }
                }
				
                if(paramValues2[CreateEventHandler.EPIECE_REGEXID3] != null)    // ePiece regExPieceFormatID3
                {
                    if(Log.DEBUG) { Log.write("StopScanOnOffInputState: ePieceRegExID3 Validator: " + paramValues2[CreateEventHandler.EPIECE_REGEXID3]); }
                    if(this.regExPieceFormatID3 == null)       // if not already created (rare), we'll create it now
                    {
                        this.regExPieceFormatID3 = RegularExpressionFactory.createRegularExpression((string)paramValues2[CreateEventHandler.EPIECE_REGEXID3]);
                    }
                }
				
                // Built only once; when the table already exists, the vector in the parameters is
                // ignored.
                if(paramValues2[CreateEventHandler.EPIECE_REGEXFORMATID4] != null && hRegExPieceFormatID4 == null)
                {
                    if(Log.DEBUG) { Log.write("StopScanOnOffInputState: ePiece regExPieceFormatID4: " + paramValues2[CreateEventHandler.EPIECE_REGEXFORMATID4]); }
                    Vector v = (Vector)paramValues2[CreateEventHandler.EPIECE_REGEXFORMATID4];
                    Hashtable h = new Hashtable();
					
                    for(int i = 0; i < v.size(); ++i)
                    {
                        Object[] rfp = (Object[])v.elementAt(i);
                        Vector eventTypes = (Vector)rfp[CreateEventHandler.REG_EX_PIECEFORMATID_4_EVENTTYPES];
                        // Only the first event type of each entry becomes a key.
                        String eventType = (string)eventTypes.elementAt(0);
						
                        h.put(eventType.ToString(), rfp[CreateEventHandler.REG_EX_PIECEFORMATID_4]);
                    }
                    hRegExPieceFormatID4 = h;
                }
				
                // Only ever set to true here, so a later load without patterns leaves it true.
                if(regExPieceFormatID1 != null || regExPieceFormatID3 != null || (hRegExPieceFormatID4 != null && hRegExPieceFormatID4.size() > 0))
                {
                    this.bPieceFormatIdSpecified = true;
                }
				
                // Rebuilds the lookup table from the stop's current pieces before the fields are
                // reset for a new scan.
                hashPieceReferences();
                this.displayScannedMax = createEventHandler.stopitem.numJobStops;
                this.tfPieceQuantity.setText("1");
                this.clearReference();
            }
        }
		
        /// <summary>
        /// Only the strings "0" and "1" change the selection; any other string leaves it as it is,
        /// and a non-string value throws on the cast.
        /// </summary>
        protected virtual void setChoiceboxIndex(IChoiceBox cb, Object index)
        {
            if(((String)index).Equals("0"))
                cb.setSelectedIndex(0);
            else if(((String)index).Equals("1"))
                cb.setSelectedIndex(1);
        }
		
        /// <summary>
        /// Copies this screen's choice boxes onto createEventHandler first, so the event is built
        /// from the current selections.
        /// </summary>
        protected virtual void createEvent(JobStopItem jsitem, PieceItem pieceitem)
        {
            if(Log.DEBUG) { Log.write("ScanOnOffHandler calling createEvent"); }
			
            createEventHandler.cbEventType = this.cbEventType;
            createEventHandler.cbPieceType = this.cbPieceType;

            // Scan-on uses this handler's configured action and status for every piece. Scan-off
            // uses the action and status already stored on the piece itself.
            // An event of the job stop alone (no piece) takes the handler's, which it leaves unused.
            createEventHandler.createEvent(jsitem, pieceitem, (scanMode == ScanOnOffHandler.MODE_SCAN_ON || pieceitem == null ? scanModePieceAction : pieceitem.sysGenAction), (scanMode == ScanOnOffHandler.MODE_SCAN_ON || pieceitem == null ? scanModePieceActionStatus : pieceitem.sysGenActionStatus), null, bFromBarcodeScanner);
			
            // take user to parent page when create app is doing a scan on/off route completion
            if(promptMode == ScanOnOffHandler.PROMPT_MODE_CREATE)
            {
                // Runs only after the event has been created, so the page change follows it.
                BrightpointApp.instance().uiEvent(PromptStandardInputState.PROMPT_OK, null);
            }
        }
		
        /// <summary>
        /// Replaces the table rather than emptying it, so all earlier entries are dropped at once.
        /// </summary>
        public void clearPieceReferenceHashes()
        {
            this.hPieceReferences = new Hashtable();
        }
		
        /// <summary>
        /// When two pieces share a cleaned reference, the later put wins. For example, if pieces A
        /// and B both clean to "X", a lookup of "X" returns B.
        /// </summary>
        protected void hashPieceReference(PieceItem pieceitem)
        {
            if(Log.DEBUG) { Log.write("Raw container reference: \"" + pieceitem.containerRef + "\""); Log.write("Raw piece reference: \"" + pieceitem.pieceRef + "\""); }
            if(Log.DEBUG) { Log.write("Hashed container reference: \"" + Log.clean(pieceitem.containerRef) + "\""); Log.write("Hashed piece reference: \"" + Log.clean(pieceitem.pieceRef) + "\""); }
			
            // Both references map to the same piece, so scanning either the container label or the
            // piece label finds it. Keys pass through Log.clean here and at every lookup; the two
            // must stay identical or lookups miss.
            // A piece without a container reference is found by its piece reference alone.
            if(pieceitem.containerRef != null) this.hPieceReferences.put(Log.clean(pieceitem.containerRef), pieceitem);
            if(pieceitem.pieceRef != null) this.hPieceReferences.put(Log.clean(pieceitem.pieceRef), pieceitem);
        }
		
        /// <summary>
        /// Removes the piece under both cleaned keys, so neither label matches it afterwards.
        /// </summary>
        protected void removeHashedPieceReference(PieceItem pieceitem)
        {
            if(Log.DEBUG) { Log.write("Raw container reference: \"" + pieceitem.containerRef + "\""); Log.write("Raw piece reference: \"" + pieceitem.pieceRef + "\""); }
            if(Log.DEBUG) { Log.write("Hashed container reference: \"" + Log.clean(pieceitem.containerRef) + "\""); Log.write("Hashed piece reference: \"" + Log.clean(pieceitem.pieceRef) + "\""); }
			
            this.hPieceReferences.remove(Log.clean(pieceitem.containerRef));
            this.hPieceReferences.remove(Log.clean(pieceitem.pieceRef));
        }
		
        /// <summary>
        /// Walks the first numJobStops job stops of createEventHandler's stop item in order, so on
        /// a shared reference the later job stop's piece wins. It must run after
        /// loadPiecesFromStopItem so that it reads the current pieces.
        /// </summary>
        public void hashPieceReferences()
        {
            StopItem stopitem = createEventHandler.stopitem;
            Vector v;
			
            clearPieceReferenceHashes();
			
            for(int i = 0; i < stopitem.numJobStops; ++i)
            {
                JobStopItem jsitem = (JobStopItem)stopitem.vJobStops.elementAt(i);
                v = jsitem.vPieces;
				
                for(int j = 0; j < v.size(); ++j)
                {
                    PieceItem pieceitem = (PieceItem)v.elementAt(j);
					
                    if(Log.DEBUG) { Log.write("Raw container reference: \"" + pieceitem.containerRef + "\""); Log.write("Raw piece reference: \"" + pieceitem.pieceRef + "\""); }
                    if(Log.DEBUG) { Log.write("Hashed container reference: \"" + Log.clean(pieceitem.containerRef) + "\""); Log.write("Hashed piece reference: \"" + Log.clean(pieceitem.pieceRef) + "\""); }
					
                    if(pieceitem.containerRef != null) hashPieceReference(pieceitem);
                    if(pieceitem.pieceRef != null) hashPieceReference(pieceitem);
                }
            }
        }
		
        /// <summary>
        /// Builds a fresh CreateEventHandler on each call, passes it the format patterns, and
        /// reloads the pieces before the lookup. hPieceReferences itself is not rebuilt here.
        /// </summary>
        public virtual void processScanOnOff(bool bFromBarcodeScanner)
        {
            createEventHandler = new CreateEventHandler();
			
            createEventHandler.regExPieceFormatID1 = this.regExPieceFormatID1;
            createEventHandler.regExPieceFormatID3 = this.regExPieceFormatID3;
            createEventHandler.hRegExPieceFormatID4 = this.hRegExPieceFormatID4;
            createEventHandler.loadPiecesFromStopItem(bUsePieceRefHashTable);
			
            // Assumes at least one job stop. The activity text shows stopIndex + 1 against the job
            // stop count; for example, stopIndex 0 with 3 job stops gives "1/3".
            JobStopItem selItem = (JobStopItem)createEventHandler.stopitem.vJobStops.elementAt(0);
            getUI().showActivityMonitor(BrightpointStrings.translate(CreateEventHandler.SCAN) + " " + (selItem.stopIndex + 1) + "/" + createEventHandler.stopitem.vJobStops.size());
            JobStopItem jsitem;
            PieceItem pieceitem;
			
            try
            {
                // An ArgumentNullException from the lookup is treated the same as no match.
                pieceitem = (PieceItem)hPieceReferences.get(Log.clean(tfPieceReference.getText()));
            }
            catch(System.ArgumentNullException)
            {
                pieceitem = null;
            }
			
            if(pieceitem != null)
            {
                // convert container ref to piece ref if necessary
                if(pieceitem.containerRef != null && tfPieceReference.getText().ToUpper().Equals(pieceitem.containerRef.ToUpper()))
                    tfPieceReference.setText(pieceitem.pieceRef);
				
                jsitem = (JobStopItem)createEventHandler.stopitem.vJobStops.elementAt(pieceitem.jobStopIndex);
                // A piece whose action is already ACTION_SCANNED is reported as a duplicate; any
                // other action is a first scan.
                processMatch(pieceitem.sysGenAction == StopInputHandler.ACTION_SCANNED ? PIECE_ALREADY_PROCESSED : PROCESSED_PIECE, bFromBarcodeScanner);
            }
            else
            {
                processMatch(PIECE_NOT_FOUND, bFromBarcodeScanner);
            }
        }
		
        /// <summary>
        /// ADD and ASK_ADD always offer to add the reference. AUTO_ADD offers only when bAutoAdd is
        /// set, and ALWAYS_ADD only when bAutoAdd is set and the entry came from the barcode
        /// scanner. Every other case raises the not-found alert. For example, promptMode 4 with
        /// bAutoAdd true, entered with the Go button, gives the alert.
        /// </summary>
        protected virtual void processPieceNotFound(string sPieceReference, bool bFromBarcodeScanner)
        {
            if( (promptMode == PROMPT_MODE_ADD) ||
                (promptMode == PROMPT_MODE_MATCH_ASK_ADD) ||
                (promptMode == PROMPT_MODE_MATCH_AUTO_ADD && this.bAutoAdd) ||
                (promptMode == PROMPT_MODE_MATCH_ALWAYS_ADD && this.bAutoAdd && bFromBarcodeScanner)
                )
            {
                String addPieceMsg;
				
                if(bFromBarcodeScanner)
                {
                    addPieceMsg = BrightpointStrings.translate(ScanMsgInvalid.SCAN_NOTONLIST) + " " + BrightpointStrings.translate(ScanMsgInvalid.ADD) + " " + sPieceReference + "?";
                }
                else
                {
                    addPieceMsg = BrightpointStrings.translate(ScanMsgInvalid.ADD) + " " + sPieceReference + "?";
                }
				
                // we don't need to get a hard copy of pieces still showing in this input state because we have just finished the scan and are making the jump to a different input state
                addPieceMsg = addPieceMsg + "^" + "*";
				
                // Captured for the prompt callback, which runs after this method has returned.
                var sPieceReferenceFinal = sPieceReference;
                getUI().showPromptScreen(PromptStandardInputState.PROMPT_USER_ADD_PIECE, addPieceMsg, PromptStandardInputState.useInputTableDefaultFlag, PromptStandardInputState.DEFAULT_NO, new BrightpointHandler<string>((data) =>{
                    // On OK, the piece is added through whichever createEventHandler is current
                    // when the answer arrives. Any other answer clears the field and refocuses it.
                    if(data.Equals(PromptStandardInputState.PROMPT_OK)) {
                        createEventHandler.addPieceToCurrentJobStop(sPieceReferenceFinal);
                    } else {
                        clearReference();
                    }
                }));
            }
            else
            {
                String pieceNotFoundMsg;
				
                // test for uppercase then lowercase
                if(char.IsUpper(BrightpointStrings.translate(ScanMsgInvalid.SCAN_NOTFOUND)[0]))
                { pieceNotFoundMsg = BrightpointStrings.translate(ScanMsgInvalid.SCAN_NOTFOUND); }
                else
                { pieceNotFoundMsg = BrightpointStrings.translate(ScanMsgInvalid.SCAN_CODE) + " ' " + sPieceReference + " ' " + BrightpointStrings.translate(ScanMsgInvalid.SCAN_NOTFOUND).ToLower(); }
				
                getUI().alertError(ApplicationErrorCode.PIECE_NOT_FOUND, pieceNotFoundMsg);
            }
        }
		
        /// <summary>
        /// Barcode entries always name the reference; typed entries use the same capital-letter
        /// test as the not-found message.
        /// </summary>
        private void processDuplicates(string sPieceReference, bool bFromBarcodeScanner)
        {
            String duplicateScanMsg;
			
            if(bFromBarcodeScanner)
            {
                duplicateScanMsg = " ' " + sPieceReference + " ' " + BrightpointStrings.translate(ScanMsgInvalid.ALREADY_SCANNED);
            }
            else
            {
                // test for uppercase then lowercase
                if(char.IsUpper(BrightpointStrings.translate(ScanMsgInvalid.SCAN_ALREADY_SCANNED)[0]))
                { duplicateScanMsg = BrightpointStrings.translate(ScanMsgInvalid.SCAN_ALREADY_SCANNED);}
                else
                { duplicateScanMsg = BrightpointStrings.translate(ScanMsgInvalid.SCAN_CODE) + " ' " + sPieceReference + " ' " + BrightpointStrings.translate(ScanMsgInvalid.SCAN_ALREADY_SCANNED).ToLower(); }
            }
			
            getUI().alertError(ApplicationErrorCode.PIECE_DUPLICATE, duplicateScanMsg);
        }
		
        /// <summary>
        /// For a duplicate, ADD and ASK_ADD only alert, and every other mode records a further
        /// event and clears the field. For a first scan, MATCH, AUTO_ADD and ALWAYS_ADD record an
        /// event, and the remaining modes only clear the field. The piece is looked up again from
        /// the field's current text.
        /// </summary>
        protected virtual void processMatch(int processResult, bool bFromBarcodeScanner)
        {
            if(processResult == PIECE_NOT_FOUND)
            {
                processPieceNotFound(tfPieceReference.getText(), bFromBarcodeScanner);
            }
            else if(processResult == PIECE_ALREADY_PROCESSED)
            {
                if(promptMode == PROMPT_MODE_ADD || promptMode == PROMPT_MODE_MATCH_ASK_ADD)    // do not create new event for duplicate piece reference if either "MATCH or ASK to ADD" or else "ADD"
                {
                    // display error message that piece reference is already processed
                    processDuplicates(tfPieceReference.getText(), bFromBarcodeScanner);
                }
                else
                {
                    createEvent(null, (PieceItem)hPieceReferences.get(Log.clean(tfPieceReference.getText())));
                    clearReference();     // to next input field (tfPieceQuantity)
                }
            }
            else if(processResult == PROCESSED_PIECE)
            {
                if(promptMode == PROMPT_MODE_MATCH_AUTO_ADD || promptMode == PROMPT_MODE_MATCH_ALWAYS_ADD || promptMode == PROMPT_MODE_MATCH)
                {
                    createEvent(null, (PieceItem)hPieceReferences.get(Log.clean(tfPieceReference.getText())));
                }
                else
                {
                    // put focus in tfPieceQuantity field regadless of flag settings
                    clearReference();     // to next input field (tfPieceQuantity)
                }
            }
            else if(processResult == NO_DUPLICATES)
            {
                createEvent(null, null);
            }
        }


        /// <summary>
        /// Readies the reference field for the next scan.
        /// </summary>
        protected virtual void clearReference()
        {
            tfPieceReference.setText("");
            tfPieceReference.setFocus();
        }

        /// <summary>
        /// The quantity is always reset to 1. The field is locked only for an already scanned piece
        /// whose stop uses the MSIS parameter set.
        /// </summary>
        protected virtual void setPieceQuantity(PieceItem pieceitem)
        {
            tfPieceQuantity.clear();
            // don't quantize MSIS Shelf pieces
            if((pieceitem.stop.paramSetID == JobStopItem.MSIS_PARAM_SET_ID) && (pieceitem.sysGenAction == StopInputHandler.ACTION_SCANNED))
            {
                tfPieceQuantity.setText("1");
                tfPieceQuantity.setEnabled(false);
            }
            else
            {
                tfPieceQuantity.setEnabled(true);
                tfPieceQuantity.setText("1");
            }
            tfPieceQuantity.setFocus();
        }

        /// <summary>
        /// Collects the scanned pieces of the first numJobStops job stops, in job stop order and
        /// then piece order, and lists their display strings in cbScanned.
        /// </summary>
        public virtual void loadScanned()
        {
            StopItem stopitem = createEventHandler.stopitem;
            Vector scanned = new Vector();
            Vector choices = new Vector();
            JobStopItem jsitem;
            PieceItem pieceitem;
			
            scanned.clear();
            choices.removeAllElements();
            cbScanned.removeAllItems();
			
            for(int i = 0; i < stopitem.numJobStops; ++i)
            {
                jsitem = (JobStopItem)stopitem.vJobStops.elementAt(i);
                for(int j = 0; j < jsitem.vPieces.size(); ++j)
                {
                    pieceitem = (PieceItem)jsitem.vPieces.elementAt(j);
                    if(pieceitem.sysGenAction.Equals(StopInputHandler.ACTION_SCANNED))
                        scanned.addElement(pieceitem);
                }
            }
			
            for(int i = 0; i < scanned.size(); ++i)
            {
                pieceitem = (PieceItem)scanned.elementAt(i);
                choices.addElement(pieceitem.getScannedDisplayInfo());
            }
            cbScanned.setItems(choices);
        }
		
        /// <summary>
        /// Lists only the current job stop's pieces that have no action, and only while that job
        /// stop's own action is ACTION_SCANNED. With no current job stop, the list is left empty.
        /// </summary>
        public virtual void loadMissingPieces()
        {
            JobStopItem jsitem;
            PieceItem pieceitem;
			
            cbMissingPieces.removeAllItems();
			
            jsitem = createEventHandler.getCurrentJobStop();
            if(jsitem != null)
            {
                for(int i = 0; i < jsitem.vPieces.size(); ++i)
                {
                    pieceitem = (PieceItem)jsitem.vPieces.elementAt(i);
                    if(jsitem.sysGenAction.Equals(StopInputHandler.ACTION_SCANNED))
                    {
                        if(pieceitem.sysGenAction.Equals(StopInputHandler.ACTION_NO_ACTION))
                            cbMissingPieces.addItem(pieceitem.getMissingPiecesDisplayInfo());
                    }
                }
            }
        }
		
        /// <summary>
        /// Starts at the missing-pieces selection and steps forward past any ACTION_DO_NOT_PROCESS
        /// pieces. For example, if index 1 is do-not-process and index 2 is not, piece 2 is used.
        /// loadMissingPieces then rebuilds the box from the job stop, the old index is reselected
        /// and the scanned list is reloaded.
        /// </summary>
        public virtual void addToScanned(PieceItem piece)
        {
            int selectedPiece = cbMissingPieces.getSelectedIndex();
			
            JobStopItem jsitem = createEventHandler.getJobStopAtIndex(piece.jobStopIndex);
            PieceItem selectedPieceItem = jsitem.getPieceAtIndex(selectedPiece);
			
            while(selectedPieceItem.sysGenAction == StopInputHandler.ACTION_DO_NOT_PROCESS)
            {
                selectedPieceItem = jsitem.getPieceAtIndex(++selectedPiece);
            }
			
            cbMissingPieces.addItem(selectedPieceItem.getScannedDisplayInfo());
            loadMissingPieces();
            cbMissingPieces.setSelectedIndex(selectedPiece);
            loadScanned();
        }
		
        /// <summary>
        /// After the removal, the same index points at the entry that followed. For example,
        /// removing entry 1 of 3 leaves the former entry 2 selected.
        /// </summary>
        public virtual void removeFromMissing(PieceItem piece)
        {
            int selectedItem = cbMissingPieces.getSelectedIndex();
            cbMissingPieces.removeItemAt(cbMissingPieces.getSelectedIndex());
            cbMissingPieces.setSelectedIndex(selectedItem);
        }
		
        /// <summary>
        /// Acts only on the last job stop, and only when it holds exactly one piece and
        /// numDeliverySkid is 1. It resets that piece to no action and no status, refreshes both
        /// lists, and records a job-stop event with no piece.
        /// </summary>
        public virtual void unscanSelectedPiece()
        {
            JobStopItem jsitem = createEventHandler.getJobStopAtIndex(createEventHandler.stopitem.vJobStops.size() - 1);
			
            if(jsitem.vPieces.size() == 1 && jsitem.numDeliverySkid == 1)
            {
                PieceItem selectedPieceItem = jsitem.getPieceAtIndex(0);
                selectedPieceItem.sysGenAction = StopInputHandler.ACTION_NO_ACTION;
                selectedPieceItem.sysGenActionStatus = StopInputHandler.ACTION_STATUS_NONE;
				
                loadMissingPieces();
                addToScanned(selectedPieceItem);
                createEvent(jsitem, null);
                loadScanned();
            }
        }

        /// <summary>
        /// Asks only when the stop has exactly one job stop and its piece count equals
        /// numDeliverySkid.
        /// </summary>
        public virtual void checkAllPiecesScanned()
        {
            if((createEventHandler.stopitem.vJobStops.size() < 1) || (createEventHandler.stopitem.vJobStops.size() > 1)) { return; }
            else
            {
                JobStopItem jsitem = createEventHandler.getCurrentJobStop();
                if(jsitem == null) return;
                else
                {
                    if(jsitem.vPieces.size() == jsitem.numDeliverySkid )
                    {
                        getUI().show1OptionYesNoNotice(StopInputHandler.SCAN_INPUT, "All of the pieces have been scanned.  Would you like to complete this job?", new BrightpointHandler(new Action<object>(onCompleteJobAnswered)));
                    }
                }
            }
        }
		
        /// <summary>
        /// Only a cancel answer does anything; any other answer leaves the job as it is.
        /// </summary>
        private void onCompleteJobAnswered(object data)
        {
            if(data.Equals(PromptStandardInputState.PROMPT_CANCEL))
            {
                // The unscan is moved off the prompt callback and onto a later pass of the main
                // thread, so it runs after the callback returns.
                async(unscanAfterPrompt);
            }
        }

        /// <summary>
        /// Takes the callback argument so it fits the async call; the value is ignored.
        /// </summary>
        private void unscanAfterPrompt(object data)
        {
            unscanSelectedPiece();
        }

        /// <summary>
        /// The scan screen's elements (getElement), its scan mode (whether it scans with the camera,
        /// as every scan screen does, loading or delivering), and the first choice of its missing
        /// piece prompt.
        /// </summary>
        public const int SCAN_MODE = 0;
        /// <summary>
        /// SCAN_ON_OFF_RETURN_ARGS has no case in getElement, so asking for it returns null.
        /// </summary>
        public const int MISSING_PIECE_PROMPT = 1;
        public const int LAST_N = 2;
        public const int LOCATION = 3;
        public const int SCAN_ON_OFF_RETURN = 4;
        public const int SCAN_ON_OFF_RETURN_ARGS = 5;
        public const int SCAN_MODE_ON = 1;
        public const int PROMPT_UNCHECKED = 0;

        /// <summary>
        /// Updated by updateMissingPiecePrompt and read back through getElement.
        /// </summary>
        protected int missingPiecePrompt = PROMPT_UNCHECKED;

        /// <summary>
        /// The ui field stays null here; getUI does not read it.
        /// </summary>
        public ScanOnOffHandler()
        {
        }

        public ScanOnOffHandler(IUI ui)
        {
            this.ui = ui;
        }

        /// <summary>
        /// The piece type, event type and scan parameters of loadStateInput's array.
        /// </summary>
        protected virtual int getNumParams()
        {
            return 3;
        }

        /// <summary>
        /// Reads the UI from app, not from the ui field set by the constructor.
        /// </summary>
        protected BrightpointUI getUI()
        {
            return app.getUI();
        }

        /// <summary>
        /// The menu enters the screen with the stop type to scan ("P" on, "D" off) or with Scan On
        /// Add or Scan Off Add, whose unknown references are offered to add; a piece's action comes
        /// back as "REFERENCE|LOCATION|TASK" (a task "D" scans off, another scans on, none keeps the
        /// mode) and is matched. The stop's pieces are loaded again each time; the scanned pieces
        /// and the missing ones of the first job stop of the type scanned are listed.
        /// </summary>
        public virtual void setStateInput(Object stateInput)
        {
            // Splits on the first character of SC_DELIMITER, and the last token is the mode. For
            // example, "R|L|T" gives the reference "R" and the mode "T", while a single token is
            // the menu item itself.
            String[] aInput = stateInput.ToString().Split(StateControl.SC_DELIMITER[0]);
            String mode = aInput[aInput.Length - 1];
            // promptMode is set only from a menu entry, so it carries over to later returns that
            // include a reference.
            if (aInput.Length == 1)
            {
                promptMode = mode == MenuHandler.MENUITEM_SCAN_ON_ADD || mode == MenuHandler.MENUITEM_SCAN_OFF_ADD ? PROMPT_MODE_ADD : PROMPT_MODE_MATCH;
                clearReference();
            }
            // An empty last token keeps the previous scanMode.
            if (mode.Length > 0)
                scanMode = mode == JobStopItem.DELIVERY || mode == MenuHandler.MENUITEM_SCAN_OFF_ADD ? MODE_SCAN_OFF : MODE_SCAN_ON;
            scanModePieceAction = StopInputHandler.ACTION_SCANNED;
            scanModePieceActionStatus = scanMode == MODE_SCAN_ON ? StopInputHandler.ACTION_STATUS_LOADED : StopInputHandler.ACTION_STATUS_DELIVERED;
            createEventHandler = new CreateEventHandler();
            createEventHandler.loadPiecesFromStopItem(bUsePieceRefHashTable);
            hashPieceReferences();
            // Counted before processing, so the later comparison shows whether this entry recorded
            // a piece.
            int scanned = scannedPieces();
            if (aInput.Length > 1)
            {
                tfPieceReference.setText(aInput[0]);
                processScanOnOff(bFromBarcodeScanner);
            }
            // Set after the entry is processed, for the lists loaded below.
            createEventHandler.sJobStopType = scanMode == MODE_SCAN_ON ? JobStopItem.PICKUP : JobStopItem.DELIVERY;
            if (aInput.Length > 1)
            {
                // The question follows an entry that recorded a piece.
                if (scannedPieces() > scanned)
                    checkAllPiecesScanned();
                // The reference field takes the next scan.
                tfPieceReference.setFocus();
            }
            loadScanned();
            loadMissingPieces();
        }

        /// <summary>
        /// The stop's pieces scanned so far.
        /// </summary>
        private int scannedPieces()
        {
            int n = 0;
            foreach (JobStopItem jsitem in createEventHandler.stopitem.vJobStops)
                n += jsitem.numDeliverySkid;
            return n;
        }

        public virtual Object getElement(int element)
        {
            switch (element)
            {
                case SCAN_MODE: return SCAN_MODE_ON;
                case MISSING_PIECE_PROMPT: return missingPiecePrompt;
                case LAST_N: return 0;
                // The current stop index, as a string.
                case LOCATION: return app.getData().iStopIndex.ToString();
                case SCAN_ON_OFF_RETURN: return StateMachine.MENU_STATE;
                default: return null;
            }
        }

        public virtual void updateMissingPiecePrompt(int selectedIndex)
        {
            missingPiecePrompt = selectedIndex;
        }

        /// <summary>
        /// How many scanned pieces to list: a number, or all.
        /// </summary>
        public virtual void updateLastN(String lastN)
        {
            int.TryParse(lastN, out displayScannedMax);
        }
    }
}
