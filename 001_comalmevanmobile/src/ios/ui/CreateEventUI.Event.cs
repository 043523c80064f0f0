using System;
using System.Collections.Generic;
using Foundation;
using UIKit;

using com.almevan.mobile.data;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// The rest of the create event screen: its fields are read into the handler, an event is
    /// recorded once a location, an event type and a reference are given, and a reference not
    /// known at the location is looked up on the server (MODE_GET_VALID_EVENT_REFS) first, the
    /// fields and photos kept in storedEventData until the screen comes back with the answer.
    /// </summary>
    public partial class CreateEventUI
    {
        /// <summary>
        /// The fields kept while the server looks the reference up.
        /// </summary>
        private EventDataV2 storedEventData;

        /// <summary>
        /// The event type whose reasons the reason box lists.
        /// </summary>
        private string reasonsType;

        /// <summary>
        /// The photo taken for the next event, and the message shown in its place.
        /// </summary>
        private List<UIImageView> thumbnails = new List<UIImageView>();
        private UIView imagesLayout;
        private UILabel previewMessage;

        public override int getFirstPhotoY()
        {
            return (int)btnEnter.Frame.Bottom + 10;
        }

        private void LoadPhotosFromURLs()
        {
            removePhoto(null);
            foreach (Uri uri in lorraLor.utility.AppUtility.toVector(dataHandler.photoURIs))
            {
                UIImageView thumbnail = new DeletableImageView(UIImage.FromFile(uri.LocalPath), uri, data =>
                {
                    dataHandler.removePhoto(uri, true);
                    LoadPhotosFromURLs();
                });
                thumbnails.Add(thumbnail);
                Controls.Add(thumbnail);
            }
            previewMessage.Text = thumbnails.Count + " photo for the next event";
            Controls.Add(previewMessage);
        }

        /// <summary>
        /// The location chosen, the event types, and nothing else chosen.
        /// </summary>
        private void resetLocationChoices()
        {
            vwlLocation.picker.setItemsAsString(dataHandler.getLocations());
            vwlLocation.picker.setSelectedIndex(0, -1);
            vwlEventType.picker.setItemsAsString(dataHandler.getEventTypes());
            vwlEventType.picker.setSelectedIndex(0, -1);
            vwlEventReason.picker.setItemsAsString(dataHandler.getReasons(null));
            vwlEventReason.picker.setSelectedIndex(0, -1);
            vwlCreatedEvents.picker.setItemsAsString(dataHandler.getCreatedEvents());
            findSelectedLocation(null);
        }

        /// <summary>
        /// The fields' values go to the handler; kept event data (after a lookup) sets the fields
        /// first. The reasons are those of the event type chosen.
        /// </summary>
        private void findSelectedLocation(EventDataV2 data)
        {
            if (data != null && data.fields != null)
            {
                vwlLocation.picker.setSelectedValue(data.fields[Constants.FIELD_LOCATION]);
                vwlEventType.picker.setSelectedValue(data.fields[Constants.FIELD_EVENT_TYPE]);
                vwlEventReason.picker.setItemsAsString(dataHandler.getReasons(data.fields[Constants.FIELD_EVENT_TYPE]));
                vwlEventReason.picker.setSelectedValue(data.fields[Constants.FIELD_EVENT_REASON]);
                vwlNote.fldValue.Text = data.fields[Constants.FIELD_NOTE];
                vwlReference.fldValue.Text = data.fields[Constants.FIELD_REFERENCE];
            }
            if (vwlEventType.picker.Text != reasonsType)
            {
                reasonsType = vwlEventType.picker.Text;
                vwlEventReason.picker.setItemsAsString(dataHandler.getReasons(reasonsType));
            }
            dataHandler.eventTypeIndex = vwlEventType.picker.getSelectedIndex();
            StopItem stop = null;
            dataHandler.fieldsFromModel[Constants.FIELD_LOCATION] = vwlLocation.picker.Text;
            dataHandler.fieldsFromModel[Constants.FIELD_EVENT_TYPE] = vwlEventType.picker.Text;
            dataHandler.fieldsFromModel[Constants.FIELD_EVENT_REASON] = vwlEventReason.picker.Text;
            dataHandler.fieldsFromModel[Constants.FIELD_NOTE] = vwlNote.fldValue.Text;
            dataHandler.fieldsFromModel[Constants.FIELD_REFERENCE] = vwlReference.fldValue.Text.Trim();
            stop = dataHandler.getLocationStop();
            dataHandler.logicEventType = stop != null && stop.vJobStops.Exists(js => ((JobStopItem)js).vPieces.size() > 0) ? Constants.EVENT_TYPE_COBOL_PIECE : Constants.EVENT_TYPE_COBOL_PICS;
        }

        /// <summary>
        /// The pieces and containers at the location, for the reference's picker rows.
        /// </summary>
        private void showPackageInfo(IValModel model)
        {
            List<string> pieces = new List<string> { ApplicationData.SELECTION_NONE };
            List<string> containers = new List<string> { ApplicationData.SELECTION_NONE };
            StopItem stop = dataHandler.getLocationStop();
            if (stop != null)
                foreach (JobStopItem jsitem in stop.vJobStops)
                    foreach (PieceItem piece in jsitem.vPieces)
                    {
                        pieces.Add(piece.pieceRef);
                        if (!String.IsNullOrEmpty(piece.containerRef) && !containers.Contains(piece.containerRef))
                            containers.Add(piece.containerRef);
                    }
            vwlPiece.picker.setItemsAsString(pieces.ToArray());
            vwlContainer.picker.setItemsAsString(containers.ToArray());
        }

        /// <summary>
        /// A reference typed, or scanned: the event is recorded.
        /// </summary>
        private void OnEditReference(object sender, EventArgs e)
        {
            findSelectedLocation(null);
            createEvent();
        }

        /// <summary>
        /// Records the event of the fields when a location, an event type and a reference are
        /// given: a reference not known at the location is looked up on the server once (the
        /// screen comes back with bReplay), and refused if it is not found there either. The
        /// reference is cleared for the next one. While a lookup is on its way, nothing is done.
        /// </summary>
        private void createEvent(bool bReplay = false)
        {
            if (!bReplay && storedEventData != null)
                return;
            if (!bReplay)
                findSelectedLocation(null);
            storedEventData = null;
            string reference = dataHandler.fieldsFromModel[Constants.FIELD_REFERENCE];
            if (dataHandler.getLocationStop() == null || dataHandler.eventTypeIndex <= 0 || reference.Length == 0)
                return;
            if (dataHandler.findReference(reference) < 0)
            {
                if (!bReplay)
                {
                    storedEventData = new EventDataV2(null, null, null);
                    storedEventData.fields = dataHandler.fieldsFromModel;
                    storedEventData.photoURIs = dataHandler.photoURIs;
                    dataHandler.sFilter = reference;
                    app.startHttp(HttpHandler.MODE_GET_VALID_EVENT_REFS, this, reference);
                    return;
                }
                app.showOkDialog(ApplicationData.DIALOG_PIECE_NOT_FOUND, "Create Event", reference + " is not a valid reference.");
            }
            else
            {
                dataHandler.createEvent();
                vwlCreatedEvents.picker.setItemsAsString(dataHandler.getCreatedEvents());
                removePhoto(null);
                showToast(reference);
            }
            vwlReference.fldValue.Text = "";
            dataHandler.fieldsFromModel[Constants.FIELD_REFERENCE] = "";
        }
    }

    /// <summary>
    /// What a field's change carries: the event data it was set up with, the field's key and its
    /// value; kept fields and photos when the screen's event waits for a lookup.
    /// </summary>
    public class EventDataV2 : IValModel
    {
        public NSMutableDictionary eventData;
        public string key;
        public object value;
        public Fields fields;
        public object photoURIs;

        public EventDataV2(NSMutableDictionary eventData, string key, object value)
        {
            this.eventData = eventData;
            this.key = key;
            this.value = value;
        }
    }

    /// <summary>
    /// The values of a screen's change.
    /// </summary>
    public interface IValModel
    {
    }
}
