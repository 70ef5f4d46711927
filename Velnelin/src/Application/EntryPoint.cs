/*
 * Starts the desktop application. It allows only one running instance and shows a splash form on
 * its own thread. It then offers to move a leftover beta database and registers the plugin types
 * with the configuration manager. A new database is seeded with built-in categories, views and
 * mail column settings, an older one is upgraded, and then the main form opens. Main prepares
 * Windows Forms and the skins and calls UITest, which drives every later step. The splash reaches
 * the other methods through the static splash fields and the plugin context's load-time shell,
 * which UITest clears before each CloseSplash call. CreateWellKnownCategories and
 * BuildFolderOptions only build objects in memory; UITest and the two mail-view methods hand them
 * to the plugin data providers to store.
 */
using DevExpress.Skins;
using DevExpress.UserSkins;

using log4net;

using Microsoft.Win32;

using Velnelin.Core;
using Velnelin.Core.Configuration;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using ApplicationIdentity = Velnelin.Core.ApplicationIdentity;


namespace Velnelin.Application
{
    /// <summary>
    /// Every member is static and the class keeps no instance state. The splash fields are shared
    /// between the UI thread that runs Main and the thread that runs the splash form's message
    /// loop.
    /// </summary>
    internal sealed class EntryPoint
    {
        /// <summary>
        /// Holds the database version this build expects. UITest compares only its DatabaseVersion
        /// with the stored identity's version and, when they differ, passes both to HandleUpgrade.
        /// Its Id is not read anywhere in this class.
        /// </summary>
        private static readonly ApplicationIdentity VelnelinApplicationId = new ApplicationIdentity(Guid.Empty, 20070619);
        /// <summary>
        /// Created on the splash thread in StartSplash and used from the UI thread, first as the
        /// beta-migration shell and then as the load-time shell. It is null before the splash
        /// starts and after CloseSplash, which lets a second CloseSplash call return at once.
        /// </summary>
        private static Velnelin.Application.UI.Main.SplashScreen splash_ = null;
        /// <summary>
        /// Set by StartSplash only after splash_ is assigned. UITest waits on it, so splash_ is
        /// never read before the form exists.
        /// </summary>
        private static AutoResetEvent      splashStarted_ = null;
        /// <summary>
        /// Handed to the splash form as its StoppedHandle. CloseSplash waits on it after asking the
        /// form to close, and then disposes both events.
        /// </summary>
        private static AutoResetEvent      splashStopped_ = null;

        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment for features such as
        /// the clipboard and drag and drop, so Main carries STAThread.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // A second launch hands control to the already running instance and exits with 0,
            // before any hooks, events, skins or windows are set up here.
            if (SingleApplication.IsAlreadyRunning())
            {
                SingleApplication.SwitchToCurrentInstance();
                return 0;
            }
            // Hooked before any other startup step. BugTracker.Logger is used below by the power
            // handler and by every error path in this class.
            BugTracker.Hook();

            // SystemEvents keeps its handlers in a static list. The finally below removes this one
            // on every exit path, including exceptions thrown out of UITest.
            Microsoft.Win32.SystemEvents.PowerModeChanged += OnPowerModeChanged;

            try
            {
                // Both calls must come before the first window is created, because
                // SetCompatibleTextRenderingDefault throws InvalidOperationException once any
                // window exists. They therefore run before UITest creates the splash form.
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                // The skin sets are registered before UITest switches on form skinning and
                // constructs the splash and main forms.
                DevExpress.UserSkins.OfficeSkins.Register();
                DevExpress.UserSkins.BonusSkins.Register();
                // The exit code comes from UITest: 1 when a database upgrade fails, and 0 after
                // the main form's message loop ends.
                return UITest( args );
            }
            finally
            {
                Microsoft.Win32.SystemEvents.PowerModeChanged -= OnPowerModeChanged;
            }
        }

        /// <summary>
        /// Only logs the new power mode as a warning and changes no state.
        /// </summary>
        static void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            BugTracker.Logger.Warn(string.Format("Power mode changing to {0}", e.Mode));
        }


        /// <summary>
        /// Derives the image name from the category name. For example, "Compass" becomes
        /// "Category_Compass", which the three-argument overload turns into the embedded resource
        /// "Category_Compass.png". Ship/Receive passes its own image name through the two-argument
        /// overload instead.
        /// </summary>
        static Category CreateCategory(string name)
        {
            return CreateCategory(name, string.Format("Category_{0}", name));
        }

        /// <summary>
        /// Passes null keywords, which the full overload replaces with an empty string.
        /// </summary>
        static Category CreateCategory(string name, string imageName)
        {
            return CreateCategory(name, imageName, null);
        }

        /// <summary>
        /// Builds a category with an empty description and adds AutoFileEnabled to whatever flags
        /// the constructor set. A null imageName gives no image; otherwise the embedded
        /// "&lt;imageName&gt;.png" is loaded and passed through NormalizeImage, so icons over 48
        /// pixels on a side are resized. Null keywords become an empty string.
        /// </summary>
        static Category CreateCategory(string name, string imageName, string keywords)
        {
	        System.Threading.Thread.Sleep(600);
            Category category = new Category(name, string.Empty);
            category.CategoryFlags |= CategoryFlags.AutoFileEnabled;

            keywords = (keywords != null) ? keywords : string.Empty;
            category.Image = (imageName == null) ? null :
                NormalizeImage(Utility.GetEmbeddedImage(string.Format("{0}.png", imageName)));

            if (keywords != null)
            {
                category.Keywords = keywords;
            }

            // Every category starts with this document topic at index 0. Later Topics.Add calls
            // append after it, and the Go Away category inserts its rules topic in front of it.
            category.Topics.Add(category.CreateDocumentTopic());

            return category;
        }

        /// <summary>
        /// Builds every built-in category with a fixed DataId and defines the parsed-mail event
        /// types attached to the branded travel topic. It also fills the caller's views collection
        /// with eight named views that list categories by Name. The categories are returned for the
        /// caller to save, while views is filled in place and stored by the caller separately.
        /// Nothing is persisted here.
        /// </summary>
        static CategoryCollection CreateWellKnownCategories(IPropertyCollection views)
        {
            // Each built-in category gets its DataId from a Category constant right after
            // creation, so the built-in categories are saved under the fixed ids defined on
            // Category.
            Category compass = CreateCategory("Compass");
            compass.DataId = Category.CompassId;

            Category vip = CreateCategory("VIP");
            vip.DataId = Category.VipId;

            Category meetings = CreateCategory("Meetings");
            meetings.DataId = Category.MeetingsId;

            Category projects = CreateCategory("Projects");
            projects.DataId = Category.ProjectsId;

            Category news = CreateCategory("News");
            news.DataId = Category.NewsId;

            Category finance = CreateCategory("Finance");
            finance.DataId = Category.FinanceId;

            Category medical = CreateCategory("Medical");
            medical.DataId = Category.MedicalId;

            Category legalCat = CreateCategory("Legal");
            legalCat.DataId = Category.LegalId;

            Category bills = CreateCategory("Bills");
            bills.DataId = Category.BillsId;

            #region Travelocity flight reservation/confirmation event definition
            // Event type that groups the flight item descriptors. The reservation and confirmation
            // item descriptors are both added to it, and it is then attached to the branded travel
            // topic below.
            TopicEventDescriptor travelocityFlightTED = new TopicEventDescriptor("Travelocity/Flight", "Flight");
            travelocityFlightTED.Image = Utility.GetEmbeddedImage("paperplane.png");

            TopicEventItemDescriptor travelocityFlightReservationTEID = new TopicEventItemDescriptor(
                "Travelocity/Flight/Reservation", "Travelocity Flight Reservation");
            travelocityFlightReservationTEID.Image = Utility.GetEmbeddedImage("paperplane.png");
            // The parse script's field lines write to these same names, for example
            // '$(depAirport)' 'DepartAirport' field. A field renamed here has to be renamed in the
            // script as well.
            TopicEventItemFieldDescriptorCollection travelocityFlightReservationTEIFDC =
                travelocityFlightReservationTEID.FieldDescriptors;
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Url"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("TripId"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("ItineraryOwner"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Flight"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("DepartLocation"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("DepartAirport"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("DepartTerminal"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("DepartDate"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("ArriveLocation"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("ArriveAirport"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("ArriveTerminal"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("ArriveDate"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Seat"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Meal"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("FrequentFlyer"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Mileage"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("FlightStatus"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("DeliveryCompany"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("ExpectedDeliveryDate"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("DeliveryRecipient"));
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("DeliveryAddress"));
            
            // Built-in rule that applies to inbound messages only and is flagged as not
            // user-defined. It is made of sender, subject and body conditions followed by one
            // event-generating action.
            Rule travelocityFlightReservationRule = new Rule("Travelocity/Flight/Reservation");
            travelocityFlightReservationRule.SupportedContentType = VelnelinContentTypes.Message;
            travelocityFlightReservationRule.Direction = ContentDirection.Inbound;
            travelocityFlightReservationRule.IsUserDefined = false;
            // The sender and subject conditions each take an array of values. The confirmation
            // rule below passes two senders to the same condition type.
            travelocityFlightReservationRule.Add( new MessageFromCondition(
                new string[]{ "tcy@travelocity.com" } ) );
            travelocityFlightReservationRule.Add( new MessageSubjectCondition(
                 new string[]{ "Travelocity Reservation Information" } ) );
            // The body parse condition stores its results under "parseResults", the key the
            // event-generating action below reads, so the two strings must match. Going by its own
            // comments, the script lists its required variables first. An event_info block
            // follows, giving the count variable 'flight', name, description, group key
            // '$(tripId)', start and end dates and a date format. After that come an item_info
            // block, the field mappings and the matching steps, in which url, tripId and
            // itineraryFor are copied into every flight because the mail holds them once.
            travelocityFlightReservationRule.Add( new MessageBodyParseCondition(
                "parseResults",
                @"
'tripId' required
'itineraryFor' required
'flight' required
'depLocation' required
'depAirport' required
'depTerminal' required
'depDate' required
'arrLocation' required
'arrAirport' required
'arrTerminal' required
'arrDate' required

    'flight'                                              # event count variable
    'Flight: $(depLocation) - $(arrLocation)'             # name
    'Flight: $(depLocation) - $(arrLocation) - $(flight)' # description
    '$(tripId)'                                           # group key
    '$(depDate)'                                          # start date
    '$(arrDate)'                                          # end date
    'ddd, MMM dd \'at\' hh:mmtt|ddd, MMM d \'at\' hh:mmtt|ddd, MMM dd \'at\' h:mmtt|ddd, MMM d \'at\' h:mmtt|ddd, MMM dd \'at\' hh:mm tt|ddd, MMM d \'at\' hh:mm tt|ddd, MMM dd \'at\' h:mm tt|ddd, MMM d \'at\' h:mm tt' # e.g. Wed, May 26 at 3:10pm # # date parse format
        event_info

'Flight Reservation: $(depLocation) - $(arrLocation)'                 # name
    'Flight Reservation: $(depLocation) - $(arrLocation) - $(flight)' # description
        item_info

    '$(url)' 'Url' field
    '$(tripId)' 'TripId' field
    '$(itineraryFor)' 'ItineraryOwner' field
    '$(flight)' 'Flight' field
    '$(depLocation)' 'DepartLocation' field
    '$(depAirport)' 'DepartAirport' field
    '$(depTerminal)' 'DepartTerminal' field
    '$(depDate)' 'DepartDate' field
    '$(arrLocation)' 'ArriveLocation' field
    '$(arrAirport)' 'ArriveAirport' field
    '$(arrTerminal)' 'ArriveTerminal' field
    '$(arrDate)' 'ArriveDate' field
    '$(delCompany)' 'DeliveryCompany' field
    '$(delDate)' 'ExpectedDeliveryDate' field
    '$(delRecipient)' 'DeliveryRecipient' field
    '$(delAddress)' 'DeliveryAddress' field

# we'll remember these, but will use other fields (w/o underscores) because we need
#   them for each event
#url#           'URL and select your Trip ID:' skip ws read_to_empty 'url_' assign
#tripId#        'Your Travelocity Trip ID is:' skip ws read_to_eol 'tripId_' assign
#itineraryFor#  'Itinerary for:' skip ws read_to_empty ', ' join trim 'itineraryFor_' assign

['Your Trip Details' skip]
['Flight Details:' skip]

{
    # duplicate the url, tripId and itineraryFor because they only occur once
    # in the e-mail
    'url_' top 'url' assign
    'tripId_' top 'tripId' assign
    'itineraryFor_' top 'itineraryFor' assign

    | # begins a block where all variables within the block will be
      # padded w/ empty values if necessary up to the number of values of 
      # the counting variable at the end of the block (in our case - flight)
      
        #flight#          'Flight:' skip ws read_to_eol 'flight' assign
        #       Arrive: New York-Kennedy, NY (JFK) - TERMINAL 4
        'Depart:' skip ws '(' read_to trim 'depLocation' assign
            '(' skip ')' read_to 'depAirport' assign
            ' - ' skip read_to_eol 'depTerminal' assign
        #departDate#      '""' [skip] ws read_to_eol 'depDate' assign
        'Arrive:' skip ws '(' read_to trim 'arrLocation'
            assign '(' skip ')' read_to 'arrAirport' assign
            ' - ' skip read_to_eol 'arrTerminal' assign
        #arriveDate#      '""' [skip] ws read_to_eol 'arrDate' assign
                # find a way to parse the seat stuff more inteligently,
                # so we can get the flight duration, if it's there
        #seat#            [ 'Seat:' skip ws read_to_eol 'seat' assign ]
        #another version# [ 'Seats:' skip ws read_to_eol 'seat' assign ]
        #freqFlyer#       [ 'Freq. Flyer' skip ws read_to_eol 'freqFlyer' assign ]
        #meal#            [ 'Meal:' skip ws read_to_eol 'meal' assign ]
      < #mileage#         [ 'Mileage:' skip ws read_to_eol 'mileage' assign ] >
        #flightStatus#    [ 'Status:' skip ws read_to_eol 'flightStatus' assign ]
    
    | # if any of the variables, which have an assignment command in the
      # padded block didn't get a value, we will assign it an empty string value
}

[
    'Delivery information' skip
    #delCompany#     'Your tickets will be delivered via' skip ws read_word 'delCompany' assign
    #delDate - this is tricky, e.g. THURSDAY OCT 07' comment
                          'and should be received by' skip ws '.' read_to 'delDate' assign
    #delRecipient#   'Your tickets will be delivered to:' skip ws read_to_eol 'delRecipient' assign
    #delAddress#     ws read_to_empty trim 'delAddress' assign
]
"));
            // Turns the parse results into topic events for the reservation descriptor, identified
            // by its DataId. The script's date format holds eight '|'-separated patterns that
            // differ only in day padding (dd or d), hour padding (hh or h) and a space before tt.
            // Its example 'Wed, May 26 at 3:10pm' fits the 'ddd, MMM dd \'at\' h:mmtt' pattern:
            // Wed, May, 26, at, 3, 10, pm.
            travelocityFlightReservationRule.Add( new MessageActionGenerateTopicEvents(
                "parseResults", travelocityFlightReservationTEID.DataId ) );
            travelocityFlightReservationTEID.Rules.Add( travelocityFlightReservationRule );
            travelocityFlightTED.ItemDescriptors.Add(travelocityFlightReservationTEID);

            // Confirmation item descriptor, registered under the same flight event type as the
            // reservation descriptor.
            TopicEventItemDescriptor travelocityFlightConfirmationTEID =  new TopicEventItemDescriptor(
                "Travelocity/Flight/Confirmation", "Travelocity Flight Confirmation");
            travelocityFlightConfirmationTEID.Image = Utility.GetEmbeddedImage("paperplane.png");
            // Reuses the reservation's collection variable to point at the confirmation
            // descriptor's own field collection. The TripId field added next therefore goes to the
            // confirmation only.
            travelocityFlightReservationTEIFDC = travelocityFlightConfirmationTEID.FieldDescriptors;
            travelocityFlightReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("TripId"));

            Rule travelocityFlightConfirmationRule = new Rule("Travelocity/Flight/Confirmation");
            travelocityFlightConfirmationRule.SupportedContentType = VelnelinContentTypes.Message;
            travelocityFlightConfirmationRule.Direction = ContentDirection.Inbound;
            travelocityFlightConfirmationRule.IsUserDefined = false;
            // Accepts two senders, while the reservation rule accepts one.
            travelocityFlightConfirmationRule.Add( new MessageFromCondition(
                new string[]{ "tcy@travelocity.com", "memberservices@travelocity.com" } ) );
            travelocityFlightConfirmationRule.Add( new MessageSubjectCondition(
                 new string[]{ "Ticket Confirmation" } ) );
            // Turns the script's logging and tracing on at its start and off at its end. Its
            // event_info leaves name, description, dates and format empty, with comments saying
            // they come from the previous event. It groups by '$(tripId)', the same group key the
            // reservation script uses. Each of the two optional bracketed steps reads tripId from
            // a different sentence and sets ticketKind to 'electronic' or 'paper'.
            travelocityFlightConfirmationRule.Add( new MessageBodyParseCondition(
                "parseResults",
                @"log_on trace_on

'tripId' required
'ticketKind' required

    'tripId'       # event count variable
    ''             # name (from previous event)
    ''             # description (from previous event)
    '$(tripId)'    # group key
    ''             # start date (from previous event)
    ''             # end date (from previous event)
    ''             # date parse format (from previous event)
        event_info

'Flight Confirmation'       # name
    'Flight Confirmation'   # description
        item_info

    '$(tripId)' 'TripId' field

#tripId
['Your reservation has been ticketed electronically for Trip ID' skip ws read_to_empty 'tripId' assign 'electronic' 'ticketKind' assign]
['We have issued your ticket for Trip ID' skip ws '.' read_to trim 'tripId' assign 'paper' 'ticketKind' assign]

trace_off log_off"));
            // Reads the same "parseResults" key as the body condition above and creates events for
            // the confirmation descriptor's DataId.
            travelocityFlightConfirmationRule.Add( new MessageActionGenerateTopicEvents(
                "parseResults", travelocityFlightConfirmationTEID.DataId ) );
            travelocityFlightConfirmationTEID.Rules.Add( travelocityFlightConfirmationRule );
            travelocityFlightTED.ItemDescriptors.Add(travelocityFlightConfirmationTEID);
            #endregion

            #region Travelocity hotel reservation event definition
            // Hotel event type, built the same way as the flight one but with a single reservation
            // item descriptor and rule.
            TopicEventDescriptor travelocityHotelTED = new TopicEventDescriptor("Travelocity/Hotel", "Hotel");
            travelocityHotelTED.Image = Utility.GetEmbeddedImage("hotel.png");
            TopicEventItemDescriptor travelocityHotelReservationTEID =  new TopicEventItemDescriptor(
                "Travelocity/Hotel/Reservation", "Travelocity Hotel Reservation");
            travelocityHotelReservationTEID.Image = Utility.GetEmbeddedImage("hotel.png");
            TopicEventItemFieldDescriptorCollection travelocityHotelReservationTEIFDC =
                travelocityHotelReservationTEID.FieldDescriptors;
            travelocityHotelReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("TripId"));
            travelocityHotelReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("ItineraryOwner"));
            travelocityHotelReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Hotel"));
            travelocityHotelReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Address"));
            travelocityHotelReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Room"));
            travelocityHotelReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("CheckinDate"));
            travelocityHotelReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("CheckoutDate"));
            travelocityHotelReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Policy"));
            travelocityHotelReservationTEIFDC.Add(new TopicEventItemFieldDescriptor("Status"));

            // The sender and subject lists are the same as the flight reservation rule's. The body
            // scripts differ: this one requires hotel, address and the check-in and check-out
            // dates, while the flight script requires its flight and departure and arrival
            // variables.
            Rule travelocityHotelReservationRule = new Rule("Travelocity/Hotel/Reservation");
            travelocityHotelReservationRule.SupportedContentType = VelnelinContentTypes.Message;
            travelocityHotelReservationRule.Direction = ContentDirection.Inbound;
            travelocityHotelReservationRule.IsUserDefined = false;
            travelocityHotelReservationRule.Add( new MessageFromCondition(
                new string[]{ "tcy@travelocity.com" } ) );
            travelocityHotelReservationRule.Add( new MessageSubjectCondition(
                 new string[]{ "Travelocity Reservation Information" } ) );
            // Going by its comments, the hotel script counts events by 'hotel', names them from
            // the hotel line and groups them by trip id. It reads check-in and check-out dates
            // with 'ddd, MMM dd|ddd, MMM d', as in 'Mon, Aug 02'. Room, policy and status are
            // commented out of the required list. The address is built by appending each following
            // line that begins with whitespace.
            travelocityHotelReservationRule.Add( new MessageBodyParseCondition(
                "parseResults",
                @"
'tripId' required
'itineraryFor' required
'hotel' required
'address' required
# 'room' required
'checkin' required
'checkout' required
# 'policy' required
# 'status' required

    'hotel'             # event count variable
    'Hotel: $(hotel)'   # name
    'Hotel: $(hotel)'   # description
    '$(tripId)'         # group key
    '$(checkin)'        # start date
    '$(checkout)'       # end date
    'ddd, MMM dd|ddd, MMM d' # date parse fomat, e.g. Mon, Aug 02
        event_info

'Hotel Reservation: $(hotel)'       # name
    'Hotel Reservation: $(hotel)'   # description
        item_info

    '$(tripId)' 'TripId' field
    '$(itineraryFor)' 'ItineraryOwner' field
    '$(hotel)' 'Hotel' field
    '$(address)' 'Address' field
    '$(room)' 'Room' field
    '$(checkin)' 'CheckinDate' field
    '$(checkout)' 'CheckoutDate' field
    '$(policy)' 'Policy' field
    '$(status)' 'Status' field

# we'll remember these, but will use other fields (w/o underscores) because we need
#   them for each event
#tripId#        'Your Travelocity Trip ID is:' skip ws read_to_eol 'tripId_' assign
#itineraryFor#  'Itinerary for:' skip ws read_to_empty ', ' join trim 'itineraryFor_' assign

['Hotel Details:' skip]
{
    # duplicate the tripId and itineraryFor because they only occur once in the e-mail
    'tripId_' top 'tripId' assign
    'itineraryFor_' top 'itineraryFor' assign

    #hotel#     'Hotel:' skip ws read_to_eol 'hotel' assign
    #address#   { required_ws read_to_eol trim 'address' append }
    #room#      'Room:' skip ws read_to_eol 'room' assign
    #checkin#   'Check-in:' skip ws read_to_eol 'checkin' assign
    #checkout#  'Check-out:' skip ws read_to_eol 'checkout' assign
    #policy#    [ 'Policy:' skip ws read_to_eol 'policy' assign ]
    #status#    [ 'Status:' skip ws read_to_eol 'status' assign ]
}
"));
            // Generates hotel events from the same "parseResults" key into the hotel reservation
            // descriptor's DataId.
            travelocityHotelReservationRule.Add( new MessageActionGenerateTopicEvents(
                "parseResults", travelocityHotelReservationTEID.DataId ) );
            travelocityHotelReservationTEID.Rules.Add( travelocityHotelReservationRule );
            travelocityHotelTED.ItemDescriptors.Add(travelocityHotelReservationTEID);
            #endregion

            #region Create branded travel topics

            //// Travelo
            RichTopic travelocity = new RichTopic("Travelocity", "Book travel for less with Travelocity's specials on airfares, hotels, cruises, car rentals and more.");
            // Logos go through NormalizeImage like category icons, so any logo wider or taller
            // than 48 pixels is stored at exactly 48x48.
            travelocity.Image = NormalizeImage(Utility.GetEmbeddedImage("TravelocityLogo.gif"));
            travelocity.AccessNoteEventDescriptor();
            System.Threading.Thread.Sleep(600);
            // Only this branded travel topic receives the flight and hotel event types built
            // above. The other branded topics get no event descriptors in this method.
            travelocity.EventDescriptors.Add(travelocityFlightTED);
            travelocity.EventDescriptors.Add(travelocityHotelTED);
            // BrandedContent is ORed in, so any flags the RichTopic constructor already set are
            // kept.
            travelocity.TopicFlags |= TopicFlags.BrandedContent;

            //// American Airlines
            RichTopic americanAirlines = new RichTopic("American Airlines", "We offer Airline Tickets to travel virtually anywhere on American Airlines. Visit us online at AA.com");
            americanAirlines.Image = NormalizeImage(Utility.GetEmbeddedImage("AALogo.gif"));
            americanAirlines.TopicFlags |= TopicFlags.BrandedContent;
            americanAirlines.AccessNoteEventDescriptor();
            System.Threading.Thread.Sleep(600);

            //// Orbitz
            RichTopic orbitz = new RichTopic("Orbitz", "The most low fares for airline tickets, hotels reservations, car rentals, travel deals, cruises and vacation packages.");
            orbitz.Image = NormalizeImage(Utility.GetEmbeddedImage("OrbitzLogo.gif"));
            orbitz.TopicFlags |= TopicFlags.BrandedContent;
            orbitz.AccessNoteEventDescriptor();
            System.Threading.Thread.Sleep(600);
            #endregion

            // CreateCategory already set Keywords to an empty string; the comma-separated list
            // assigned below replaces it.
            Category travelCat = CreateCategory("Travel");
            travelCat.DataId = Category.TravelId;
            travelCat.Description = "Contains topics, related to travel";
            travelCat.Keywords = "travelocity.com,aa.com,orbitz.com,ticket,travel,airline,hotel,car,vacation,airfare,cruis,reservation";
            // The three branded topics follow the document topic that CreateCategory placed at
            // index 0, in the order added here.
            travelCat.Topics.Add(travelocity);
            travelCat.Topics.Add(americanAirlines);
            travelCat.Topics.Add(orbitz);

            Category shoppingCat = CreateCategory("Shopping");
            shoppingCat.DataId = Category.ShoppingId;
            shoppingCat.Keywords = "buy,sell,electronic,car,clothing,apparel,collectible,camera,computer,book,auction,goods,antiques,ticket,jewelry,shop,dvd";

            #region Create branded shopping topics

            //// eBay
            RichTopic eBay = new RichTopic("eBay", "Buy and sell electronics, cars, clothing, apparel, collectibles, sporting goods, digital cameras, and everything else on eBay, the world's online marketplace. Sign up and begin to buy and sell - auction or buy it now - almost anything on eBay.com.");
            eBay.Image = NormalizeImage(Utility.GetEmbeddedImage("eBayLogo.gif"));
            eBay.TopicFlags |= TopicFlags.BrandedContent;
            eBay.AccessNoteEventDescriptor();
            System.Threading.Thread.Sleep(600);

            //// Amazon
            RichTopic amazonCom = new RichTopic("Amazon.com", "Online shopping from the earth's biggest selection of books, magazines, music, DVDs, videos, electronics, computers, software, apparel & accessories, shoes, jewelry, tools & hardware, housewares, furniture, sporting goods, beauty & personal care, gourmet food & just about anything else.");
            amazonCom.Image = NormalizeImage(Utility.GetEmbeddedImage("AmazonLogo.jpg"));
            amazonCom.TopicFlags |= TopicFlags.BrandedContent;
            amazonCom.AccessNoteEventDescriptor();
            System.Threading.Thread.Sleep(600);

            //// Costco
            RichTopic costco = new RichTopic("Costco.com", "");
            costco.Image = NormalizeImage(Utility.GetEmbeddedImage("CostcoLogo.gif"));
            costco.TopicFlags |= TopicFlags.BrandedContent;
            costco.AccessNoteEventDescriptor();
            System.Threading.Thread.Sleep(600);
            // The branded shopping topics are added only after all three are fully set up, and
            // they follow the category's document topic.
            shoppingCat.Topics.Add(eBay);
            shoppingCat.Topics.Add(amazonCom);
            shoppingCat.Topics.Add(costco);
            #endregion

            Category sportsCat = CreateCategory("Sports");
            sportsCat.DataId = Category.SportsId;

            Category moviesCat = CreateCategory("Movies");
            moviesCat.DataId = Category.MoviesId;

            Category musicCat = CreateCategory("Music");
            musicCat.DataId = Category.MusicId;

            Category photosCat = CreateCategory("Photos");
            photosCat.DataId = Category.PhotosId;

            Category booksCat = CreateCategory("Books");
            booksCat.DataId = Category.BooksId;

            Category passwordsCat = CreateCategory("Passwords");
            passwordsCat.DataId = Category.PasswordsId;

            Category hotTopics = CreateCategory("Hot Topics");
            hotTopics.DataId = Category.HotTopicsId;

            Category ideas = CreateCategory("Ideas");
            ideas.DataId = Category.IdeasId;

            Category greatDeals = CreateCategory("Great Deals");
            greatDeals.DataId = Category.GreatDealsId;

            Category goAway = CreateCategory("Go Away");
            goAway.DataId = Category.GoAwayId;
            String rulesFileName = "General_Wizard.png";
            RichTopic goAwayRules = new RichTopic("Go Away Rules");
            goAwayRules.Image = NormalizeImage(Utility.GetEmbeddedImage(rulesFileName));
            goAwayRules.TopicFlags |= TopicFlags.BrandedContent;
            // Inserting at index 0 puts the Go Away rules topic ahead of the document topic that
            // CreateCategory added first.
            goAway.Topics.Insert(0, goAwayRules);
	        System.Threading.Thread.Sleep(600);

            Category friends = CreateCategory("Friends");
            friends.DataId = Category.FriendsId;

            Category colleagues = CreateCategory("Colleagues");
            colleagues.DataId = Category.ColleaguesId;

            Category employees = CreateCategory("Employees");
            employees.DataId = Category.EmployeesId;

            Category professionals = CreateCategory("Professionals");
            professionals.DataId = Category.ProfessionalsId;

            Category teachers = CreateCategory("Teachers");
            teachers.DataId = Category.TeachersId;

            Category students = CreateCategory("Students");
            students.DataId = Category.StudentsId;

            Category customers = CreateCategory("Customers");
            customers.DataId = Category.CustomersId;

            Category consultants = CreateCategory("Consultants");
            consultants.DataId = Category.ConsultantsId;

            Category journal = CreateCategory("Journal");
            journal.DataId = Category.JournalId;

            Category home = CreateCategory("Home");
            home.DataId = Category.HomeId;

            Category work = CreateCategory("Work");
            work.DataId = Category.WorkId;

            Category classes = CreateCategory("Classes");
            classes.DataId = Category.ClassesId;

            Category hospitals = CreateCategory("Hospitals");
            hospitals.DataId = Category.HospitalsId;

            Category destinations = CreateCategory("Destinations");
            destinations.DataId = Category.DestinationsId;

            Category clubs = CreateCategory("Clubs");
            clubs.DataId = Category.ClubsId;

            Category tools = CreateCategory("Tools");
            tools.DataId = Category.ToolsId;

            Category hobbies = CreateCategory("Hobbies");
            hobbies.DataId = Category.HobbiesId;

            Category shipReceive = CreateCategory("Ship/Receive", "Category_ShipReceive");
            shipReceive.DataId = Category.ShipReceiveId;

            Category accounting = CreateCategory("Accounting");
            accounting.DataId = Category.AccountingId;

            Category expenses = CreateCategory("Expenses");
            expenses.DataId = Category.ExpensesId;

            Category religion = CreateCategory("Religion");
            religion.DataId = Category.ReligionId;

            Category family = CreateCategory("Family");
            family.DataId = Category.FamilyId;

            // Every category built above is added exactly once. The order here is the order of the
            // returned collection, which UITest saves.
            CategoryCollection homeCategories = new CategoryCollection();
            homeCategories.Add(compass);
            homeCategories.Add(vip);
            homeCategories.Add(meetings);
            homeCategories.Add(projects);
            homeCategories.Add(news);
            homeCategories.Add(finance);
            homeCategories.Add(medical);
            homeCategories.Add(legalCat);
            homeCategories.Add(bills);
            homeCategories.Add(travelCat);
            homeCategories.Add(shoppingCat);
            homeCategories.Add(sportsCat);
            homeCategories.Add(moviesCat);
            homeCategories.Add(musicCat);
            homeCategories.Add(photosCat);
            homeCategories.Add(booksCat);
            homeCategories.Add(passwordsCat);
            homeCategories.Add(hotTopics);
            homeCategories.Add(ideas);
            homeCategories.Add(greatDeals);
            homeCategories.Add(goAway);
            homeCategories.Add(family);
            homeCategories.Add(friends);
            homeCategories.Add(colleagues);
            homeCategories.Add(employees);
            homeCategories.Add(professionals);
            homeCategories.Add(teachers);
            homeCategories.Add(students);
            homeCategories.Add(customers);
            homeCategories.Add(consultants);
            homeCategories.Add(journal);
            homeCategories.Add(home);
            homeCategories.Add(work);
            homeCategories.Add(classes);
            homeCategories.Add(hospitals);
            homeCategories.Add(destinations);
            homeCategories.Add(clubs);
            homeCategories.Add(tools);
            homeCategories.Add(hobbies);
            homeCategories.Add(shipReceive);
            homeCategories.Add(accounting);
            homeCategories.Add(expenses);
            homeCategories.Add(religion);

            #region Create views
            // Each view is a Property named after the view, and its only value is a collection
            // with one Property(name, name) entry per category it shows. Entries refer to
            // categories by Name rather than DataId, so they follow any change to the names passed
            // to CreateCategory. All eight views begin with Compass.
            IProperty propView;

            IPropertyCollection subViewCategories;

            propView = null;
            subViewCategories = null;
            //1. Create defaultview
            propView = new Property("Velnelin Default");
            subViewCategories = new PropertyCollection();
            propView.Values.Add(subViewCategories);
            // Add categories to the defaultview
            subViewCategories.Add(new Property(compass.Name, compass.Name));
            subViewCategories.Add(new Property(family.Name, family.Name));
            subViewCategories.Add(new Property(friends.Name, friends.Name));
            subViewCategories.Add(new Property(colleagues.Name, colleagues.Name));
            subViewCategories.Add(new Property(employees.Name, employees.Name));
            subViewCategories.Add(new Property(customers.Name, customers.Name));
            subViewCategories.Add(new Property(consultants.Name, consultants.Name));
            subViewCategories.Add(new Property(shoppingCat.Name, shoppingCat.Name));
            subViewCategories.Add(new Property(travelCat.Name, travelCat.Name));
            subViewCategories.Add(new Property(meetings.Name, meetings.Name));
            subViewCategories.Add(new Property(projects.Name, projects.Name));
            subViewCategories.Add(new Property(expenses.Name, expenses.Name));
            subViewCategories.Add(new Property(work.Name, work.Name));
            subViewCategories.Add(new Property(home.Name, home.Name));
            subViewCategories.Add(new Property(journal.Name, journal.Name));
            subViewCategories.Add(new Property(news.Name, news.Name));
            // Each finished view is appended to the caller's collection, so views ends up holding
            // the eight views in their numbered order.
            views.Add(propView);

            //2. Create peopleview
            propView = new Property("People");
            subViewCategories = new PropertyCollection();
            propView.Values.Add(subViewCategories);
            // Add categories to the peopleview
            subViewCategories.Add(new Property(compass.Name, compass.Name));
            subViewCategories.Add(new Property(vip.Name, vip.Name));
            subViewCategories.Add(new Property(family.Name, family.Name));
            subViewCategories.Add(new Property(friends.Name, friends.Name));
            subViewCategories.Add(new Property(colleagues.Name, colleagues.Name));
            subViewCategories.Add(new Property(employees.Name, employees.Name));
            subViewCategories.Add(new Property(professionals.Name, professionals.Name));
            subViewCategories.Add(new Property(teachers.Name, teachers.Name));
            subViewCategories.Add(new Property(customers.Name, customers.Name));
            subViewCategories.Add(new Property(consultants.Name, consultants.Name));
            subViewCategories.Add(new Property(meetings.Name, meetings.Name));
            subViewCategories.Add(new Property(journal.Name, journal.Name));
            subViewCategories.Add(new Property(news.Name, news.Name));
            subViewCategories.Add(new Property(passwordsCat.Name, passwordsCat.Name));
            subViewCategories.Add(new Property(goAway.Name, goAway.Name));
            subViewCategories.Add(new Property(tools.Name, tools.Name));
            views.Add(propView);

            //3. Create placesview
            propView = new Property("Places");
            subViewCategories = new PropertyCollection();
            propView.Values.Add(subViewCategories);
            // Add categories to the placesview
            subViewCategories.Add(new Property(compass.Name, compass.Name));
            subViewCategories.Add(new Property(home.Name, home.Name));
            subViewCategories.Add(new Property(work.Name, work.Name));
            subViewCategories.Add(new Property(hospitals.Name, hospitals.Name));
            subViewCategories.Add(new Property(destinations.Name, destinations.Name));
            subViewCategories.Add(new Property(journal.Name, journal.Name));
            subViewCategories.Add(new Property(clubs.Name, clubs.Name));
            subViewCategories.Add(new Property(news.Name, news.Name));
            subViewCategories.Add(new Property(passwordsCat.Name, passwordsCat.Name));
            subViewCategories.Add(new Property(goAway.Name, goAway.Name));
            subViewCategories.Add(new Property(tools.Name, tools.Name));
            views.Add(propView);

            //4. Create homeview
            propView = new Property("Home");
            subViewCategories = new PropertyCollection();
            propView.Values.Add(subViewCategories);
            // Add categories to the home view
            subViewCategories.Add(new Property(compass.Name, compass.Name));
            subViewCategories.Add(new Property(family.Name, family.Name));
            subViewCategories.Add(new Property(friends.Name, friends.Name));
            subViewCategories.Add(new Property(destinations.Name, destinations.Name));
            subViewCategories.Add(new Property(shoppingCat.Name, shoppingCat.Name));
            subViewCategories.Add(new Property(medical.Name, medical.Name));
            subViewCategories.Add(new Property(legalCat.Name, legalCat.Name));
            subViewCategories.Add(new Property(finance.Name, finance.Name));
            subViewCategories.Add(new Property(travelCat.Name, travelCat.Name));
            subViewCategories.Add(new Property(hobbies.Name, hobbies.Name));
            subViewCategories.Add(new Property(photosCat.Name, photosCat.Name));
            subViewCategories.Add(new Property(moviesCat.Name, moviesCat.Name));
            subViewCategories.Add(new Property(musicCat.Name, musicCat.Name));
            subViewCategories.Add(new Property(news.Name, news.Name));
            subViewCategories.Add(new Property(passwordsCat.Name, passwordsCat.Name));
            subViewCategories.Add(new Property(goAway.Name, goAway.Name));
            subViewCategories.Add(new Property(tools.Name, tools.Name));
            views.Add(propView);

            //5. Create workview
            propView = new Property("Work");
            subViewCategories = new PropertyCollection();
            propView.Values.Add(subViewCategories);
            // Add categories to the workview
            subViewCategories.Add(new Property(compass.Name, compass.Name));
            subViewCategories.Add(new Property(vip.Name, vip.Name));
            subViewCategories.Add(new Property(colleagues.Name, colleagues.Name));
            subViewCategories.Add(new Property(employees.Name, employees.Name));
            subViewCategories.Add(new Property(consultants.Name, consultants.Name));
            subViewCategories.Add(new Property(customers.Name, customers.Name));
            subViewCategories.Add(new Property(journal.Name, journal.Name));
            subViewCategories.Add(new Property(meetings.Name, meetings.Name));
            subViewCategories.Add(new Property(travelCat.Name, travelCat.Name));
            subViewCategories.Add(new Property(projects.Name, projects.Name));
            subViewCategories.Add(new Property(shipReceive.Name, shipReceive.Name));
            subViewCategories.Add(new Property(accounting.Name, accounting.Name));
            subViewCategories.Add(new Property(legalCat.Name, legalCat.Name));
            subViewCategories.Add(new Property(expenses.Name, expenses.Name));
            subViewCategories.Add(new Property(news.Name, news.Name));
            subViewCategories.Add(new Property(passwordsCat.Name, passwordsCat.Name));
            subViewCategories.Add(new Property(goAway.Name, goAway.Name));
            subViewCategories.Add(new Property(tools.Name, tools.Name));
            views.Add(propView);

            //6. Create schoolview
            propView = new Property("School");
            subViewCategories = new PropertyCollection();
            propView.Values.Add(subViewCategories);
            // Add categories to the schoolview
            subViewCategories.Add(new Property(compass.Name, compass.Name));
            subViewCategories.Add(new Property(teachers.Name, teachers.Name));
            subViewCategories.Add(new Property(students.Name, students.Name));
            subViewCategories.Add(new Property(classes.Name, classes.Name));
            subViewCategories.Add(new Property(meetings.Name, meetings.Name));
            subViewCategories.Add(new Property(clubs.Name, clubs.Name));
            subViewCategories.Add(new Property(destinations.Name, destinations.Name));
            subViewCategories.Add(new Property(sportsCat.Name, sportsCat.Name));
            subViewCategories.Add(new Property(hobbies.Name, hobbies.Name));
            subViewCategories.Add(new Property(journal.Name, journal.Name));
            subViewCategories.Add(new Property(shoppingCat.Name, shoppingCat.Name));
            subViewCategories.Add(new Property(bills.Name, bills.Name));
            subViewCategories.Add(new Property(news.Name, news.Name));
            subViewCategories.Add(new Property(passwordsCat.Name, passwordsCat.Name));
            subViewCategories.Add(new Property(goAway.Name, goAway.Name));
            subViewCategories.Add(new Property(tools.Name, tools.Name));
            views.Add(propView);

            //7. Create communityview
            propView = new Property("Community");
            subViewCategories = new PropertyCollection();
            propView.Values.Add(subViewCategories);
            // Add categories to the communityview
            subViewCategories.Add(new Property(compass.Name, compass.Name));
            subViewCategories.Add(new Property(family.Name, family.Name));
            subViewCategories.Add(new Property(friends.Name, friends.Name));
            subViewCategories.Add(new Property(colleagues.Name, colleagues.Name));
            subViewCategories.Add(new Property(professionals.Name, professionals.Name));
            subViewCategories.Add(new Property(meetings.Name, meetings.Name));
            subViewCategories.Add(new Property(religion.Name, religion.Name));
            subViewCategories.Add(new Property(clubs.Name, clubs.Name));
            subViewCategories.Add(new Property(ideas.Name, ideas.Name));
            subViewCategories.Add(new Property(shoppingCat.Name, shoppingCat.Name));
            subViewCategories.Add(new Property(sportsCat.Name, sportsCat.Name));
            subViewCategories.Add(new Property(news.Name, news.Name));
            subViewCategories.Add(new Property(passwordsCat.Name, passwordsCat.Name));
            subViewCategories.Add(new Property(goAway.Name, goAway.Name));
            subViewCategories.Add(new Property(tools.Name, tools.Name));
            views.Add(propView);

            //8. Create playview
            propView = new Property("Play");
            subViewCategories = new PropertyCollection();
            propView.Values.Add(subViewCategories);
            // Add categories to the playview
            subViewCategories.Add(new Property(compass.Name, compass.Name));
            subViewCategories.Add(new Property(family.Name, family.Name));
            subViewCategories.Add(new Property(friends.Name, friends.Name));
            subViewCategories.Add(new Property(colleagues.Name, colleagues.Name));
            subViewCategories.Add(new Property(travelCat.Name, travelCat.Name));
            subViewCategories.Add(new Property(shoppingCat.Name, shoppingCat.Name));
            subViewCategories.Add(new Property(clubs.Name, clubs.Name));
            subViewCategories.Add(new Property(ideas.Name, ideas.Name));
            subViewCategories.Add(new Property(sportsCat.Name, sportsCat.Name));
            subViewCategories.Add(new Property(hobbies.Name, hobbies.Name));
            subViewCategories.Add(new Property(booksCat.Name, booksCat.Name));
            subViewCategories.Add(new Property(moviesCat.Name, moviesCat.Name));
            subViewCategories.Add(new Property(musicCat.Name, musicCat.Name));
            subViewCategories.Add(new Property(photosCat.Name, photosCat.Name));
            subViewCategories.Add(new Property(news.Name, news.Name));
            subViewCategories.Add(new Property(passwordsCat.Name, passwordsCat.Name));
            subViewCategories.Add(new Property(goAway.Name, goAway.Name));
            subViewCategories.Add(new Property(tools.Name, tools.Name));
            views.Add(propView);
            #endregion

            // Returns only the categories; the eight views reach the caller through the views
            // argument.
            return (homeCategories);
        }

        /// <summary>
        /// Caps icons at 48x48. If either side exceeds 48, the image is redrawn onto a new 48x48
        /// Bitmap, which stretches it without keeping the aspect ratio, so a 96x32 logo becomes
        /// 48x48. A 32x32 or 48x48 image is returned as the same object. A null image throws
        /// NullReferenceException on the first line.
        /// </summary>
        static Image NormalizeImage(Image image)
        {
            Size size = image.Size;
            if (size.Width > 48 || image.Size.Height > 48)
            {
                image = new Bitmap(image, new Size(48, 48));
            }
            return (image);
        }

        /// <summary>
        /// Runs on the splash thread. It creates the splash form there, gives it the stop event,
        /// publishes it, wakes the waiting UI thread, and then blocks in the splash form's own
        /// message loop.
        /// </summary>
        private static void StartSplash()
        {
            splash_ = new Velnelin.Application.UI.Main.SplashScreen();
            splash_.StoppedHandle = splashStopped_;
            // The full fence makes the splash_ write visible to the UI thread before
            // splashStarted_ releases it.
            Thread.MemoryBarrier();
            splashStarted_.Set();
            // Returns only when the splash form closes, so the splash thread lives exactly as long
            // as the form.
            System.Windows.Forms.Application.Run(splash_);
        }

        /// <summary>
        /// Closes the splash from the UI thread. The form belongs to the splash thread, so
        /// SelfClose is marshalled there with Invoke; the caller then waits on splashStopped_ and
        /// disposes both events. The success path and the catch both set closed, so the loop body
        /// runs once, and any exception ends it quietly. splash_ is cleared afterwards, so the
        /// second call that follows a failed upgrade returns at once.
        /// </summary>
        private static void CloseSplash()
        {
            if (splash_ == null)
            {
                return;
            }
            bool closed = false;
            while (!closed)
            {
                try
                {
                    // Invoke blocks until SelfClose has run on the splash thread.
                    splash_.Invoke(new EventHandler(splash_.SelfClose));
                    splashStopped_.WaitOne();
                    splashStarted_.Close();
                    splashStopped_.Close();
                    closed = true;
                    Thread.Sleep(100);
                }
                catch
                {
                    closed = true;
                }
            }

            splash_ = null;
        }

        /// <summary>
        /// Runs the whole startup on the UI thread. The splash starts and the method waits for it,
        /// then the beta check runs, the plugins are registered and the configuration is loaded. A
        /// new database gets an identity, seed data and mail view settings. A version mismatch
        /// triggers HandleUpgrade, and a failed upgrade shows an error and returns 1. After loading
        /// categories and initializing the main form, the finally clears the shell and closes the
        /// splash; the main form's message loop then runs and the method returns 0.
        /// </summary>
        static int UITest(string[] args)
        {
            // Form skinning is switched on before the splash and main forms are constructed.
            DevExpress.Skins.SkinManager.EnableFormSkins();
            UI.UIMainForm main = null;

            // Set up splash screen
            splashStarted_ = new AutoResetEvent( false );
            splashStopped_ = new AutoResetEvent( false );
            // The splash gets its own message loop on this thread, so it keeps running while the
            // UI thread blocks in configuration loading, seeding and upgrades.
            Thread backgroundThread = new Thread( StartSplash );
            backgroundThread.Start();
            // Blocks until StartSplash has assigned splash_, because the beta check below uses the
            // splash right away.
            splashStarted_.WaitOne();

            // Runs before ConfigurationManager.Instance is first read below, so any moved beta
            // database is already in place at that point.
            CheckAndUpgradeVelnelinBeta();

            IConfigurationManager cfg = null;

            try
            {
                Environment.CurrentDirectory = Directory.GetCurrentDirectory();

                // The plugin types are registered with display names, and the list is assigned to
                // ConfigurationManager.Plugins before ConfigurationManager.Instance is first read.
                List<PluginInfo> plugins = new List<PluginInfo>();
                plugins.Add( new PluginInfo( "Content Handler Repository",
                    typeof( Velnelin.Core.ContentHandlerRepository ) ) );
                plugins.Add( new PluginInfo( "Issue Tracker",
                    typeof( Velnelin.Plugins.IssueTracking.IssueTracker ) ) );
                plugins.Add( new PluginInfo( "Metadata",
                    typeof( Velnelin.Core.ContentMetaDataRepository ) ) );
                plugins.Add( new PluginInfo( "Content Bus",
                    typeof( Velnelin.Core.ContentBus ) ) );
                plugins.Add( new PluginInfo( "Junk Filter",
                    typeof( Velnelin.Core.SpamFilterProcessor ) ) );
                plugins.Add( new PluginInfo( "Rules",
                    typeof( Velnelin.Core.RuleDrivenMessageProcessor ) ) );
                plugins.Add( new PluginInfo( "Derived Content Persistence",
                    typeof( Velnelin.Core.GeneratedContentDefaultPersistenceProcessor ) ) );
                plugins.Add( new PluginInfo( "Metadata Updater",
                    typeof( Velnelin.Core.ContentMetadataUpdateProcessor ) ) );
                plugins.Add( new PluginInfo( "E-mail Persistence",
                    typeof( Velnelin.Core.MessagePersistenceProcessor ) ) );
                plugins.Add( new PluginInfo( "Contact Persistence",
                    typeof( Velnelin.Core.ContactPersistenceProcessor ) ) );
                plugins.Add( new PluginInfo( "Content Demultiplexer",
                    typeof( Velnelin.Core.ContentDemultiplexerProcessor ) ) );
                plugins.Add( new PluginInfo( "Rule Part Provider",
                    typeof( Velnelin.Core.Rules.MessageRulePartProvider ) ) );
                plugins.Add( new PluginInfo( "Rule Part Provider Repository",
                    typeof( Velnelin.Core.Rules.RulePartProviderRepository ) ) );
                plugins.Add( new PluginInfo( "Rule Part Controller Repository",
                    typeof( Velnelin.Core.Rules.StatefulRulePartControllerRepository ) ) );
                plugins.Add(new PluginInfo("View Repository",
                    typeof(Velnelin.Application.ObjectModel.ViewRepository)));
                plugins.Add(new PluginInfo("Controller Repository",
                    typeof(Velnelin.Application.ObjectModel.ControllerRepository)));
                plugins.Add( new PluginInfo( "Data Access Provider",
                    typeof( Velnelin.Providers.Persistence.Storage.SQLCompact.SqlCompactPersistenceStorageProvider ) ) );
                plugins.Add( new PluginInfo( "Persistence Provider",
                    typeof( Velnelin.Providers.Persistence.SQLCompact.SqlCompactPersistenceProvider ) ) );
                plugins.Add( new PluginInfo( "E-mail Data Provider",
                    typeof( Velnelin.Providers.DataProviders.MessageDataProvider ) ) );
                plugins.Add( new PluginInfo( "Document Data Provider",
                    typeof( Velnelin.Providers.DataProviders.DocumentDataProvider ) ) );
                plugins.Add( new PluginInfo( "Folder Data Provider",
                    typeof( Velnelin.Providers.DataProviders.FolderDataProvider ) ) );
                plugins.Add( new PluginInfo( "User Settings Data Provider",
                    typeof( Velnelin.Providers.DataProviders.UserDefinedDataProvider ) ) );
                plugins.Add( new PluginInfo( "User Data Provider",
                    typeof( Velnelin.Providers.DataProviders.UserDataProvider ) ) );
                plugins.Add( new PluginInfo( "Link Data Provider",
                    typeof( Velnelin.Providers.DataProviders.DataLinkDataProvider ) ) );
                plugins.Add( new PluginInfo( "Contact Data Provider",
                    typeof( Velnelin.Providers.DataProviders.ContactDataProvider ) ) );
                plugins.Add( new PluginInfo( "Content Data Provider",
                    typeof( Velnelin.Providers.DataProviders.ContentDataProvider ) ) );
                plugins.Add( new PluginInfo( "Classification Data Provider",
                    typeof( Velnelin.Providers.DataProviders.ClassificationDataProvider ) ) );
                plugins.Add( new PluginInfo( "E-mail Search Provider",
                    typeof( Velnelin.Providers.Search.EmailSearchProvider ) ) );
                plugins.Add( new PluginInfo( "E-mail Search Result Renderer",
                    typeof( Velnelin.Providers.Search.EmailSearchResultRenderer ) ) );
                plugins.Add( new PluginInfo( "Contact Search Provider",
                    typeof( Velnelin.Providers.Search.ContactSearchProvider ) ) );
                plugins.Add( new PluginInfo( "Contact Search Result Renderer",
                    typeof( Velnelin.Providers.Search.ContactSearchResultRenderer ) ) );
                plugins.Add( new PluginInfo( "Topic Event SearchProvider",
                    typeof( Velnelin.Providers.Search.TopicEventSearchProvider ) ) );
                plugins.Add( new PluginInfo( "E-mail Transport Provider",
                    typeof( Velnelin.Providers.Transport.Mail.MailTransportProvider ) ) );
                plugins.Add( new PluginInfo( "RSS Transport Provider",
                    typeof( Velnelin.Providers.Transport.RSS.RSSTransportProvider ) ) );
                plugins.Add(new PluginInfo("Contacts View Factory",
                    typeof(Velnelin.Plugins.Contacts.ViewFactory)));
                plugins.Add(new PluginInfo("E-mail View Factory",
                    typeof(Velnelin.Plugins.Mail.ViewFactory)));
                plugins.Add(new PluginInfo("Rule View Factory",
                    typeof(Velnelin.Plugins.Rules.ViewFactory)));
                plugins.Add(new PluginInfo("Rule Controller Factory",
                    typeof(Velnelin.Plugins.Rules.ControllerFactory)));
                plugins.Add(new PluginInfo("Content View Factory",
                    typeof(Velnelin.Plugins.ProviderContent.ViewFactory)));
                plugins.Add(new PluginInfo("Search View Factory",
                    typeof(Velnelin.Providers.Search.ViewFactory)));
                plugins.Add(new PluginInfo("Search Controller Factory",
                    typeof(Velnelin.Providers.Search.ControllerFactory)));
                plugins.Add(new PluginInfo("Microsoft Outlook Import Plugin",
                    typeof(Velnelin.Plugins.StockImport.MicrosoftOutlookImportPlugin)));
                plugins.Add(new PluginInfo("Mozilla Thunderbird Import Plugin",
                    typeof(Velnelin.Plugins.StockImport.MozillaThunderbirdImportPlugin)));
                ConfigurationManager.Plugins = plugins;

                cfg = ConfigurationManager.Instance;
                // The splash becomes the load-time shell, so the ShowMessage calls during seeding,
                // upgrade and InitializeContentProcessing go to it. It stays set until the finally
                // block or the upgrade error path clears it.
                cfg.PluginContext.LoadTimeShell = splash_;


                IApplicationIdentity applicationIdentity = cfg.Identity;
                // A stored identity with no Id gets a new Guid but keeps its stored
                // DatabaseVersion. The version check further down therefore still runs for the new
                // database.
                bool newDatabase = applicationIdentity.Id == Guid.Empty;
                if (newDatabase)
                {
                    applicationIdentity = new ApplicationIdentity( Guid.NewGuid(), applicationIdentity.DatabaseVersion );
                    cfg.Identity = applicationIdentity;
                }
                IPluginContext pluginContext = ConfigurationManager.Instance.PluginContext;

                // The user is looked up with fixed credentials and is created and saved only when
                // none is found, so later starts load the same user.
                IUserDataProvider userDataProvider = pluginContext.GetDataProviderFor<IUserDataProvider>(typeof(IUser));
                IUser user = userDataProvider.Load("login", "password");
                if (user == null)
                {
                    user = new User("login", "password", "Beta User" );
                    userDataProvider.Save(user);
                }
                cfg.CurrentUser = user;

                // Seeding happens only on the run that assigned the new identity.
                if (newDatabase)
                {
                    // A new database gets the well-known channels, their stations and the mail view columns
                    cfg.PluginContext.LoadTimeShell.ShowMessage( "Creating channels..." );
                    // CreateWellKnownCategories fills this collection with the eight views while
                    // it builds the categories, so it has to exist before that call.
                    IPropertyCollection views = new PropertyCollection();
                    pluginContext.GetPlugin<IContentDataProvider>().Save( CreateWellKnownCategories( views ) );
                    IPropertyCollection stations = new PropertyCollection();
                    // Must equal the name of the first view that CreateWellKnownCategories builds.
                    stations.Add( new Property( "current_view", "Velnelin Default" ) );
                    stations.Add( new Property( "views", views ) );
                    IPropertyCollection mainOptions = new PropertyCollection();
                    mainOptions.Add( new Property( "views", stations ) );
                    // Saved under the key main_options. The stored shape is main_options holding
                    // 'views', which holds current_view and the views collection.
                    pluginContext.GetDataProviderFor<IUserDefinedDataProvider>( typeof( IProperty ) ).Save( "main_options", mainOptions );
                    // Full mail column settings are written only for a new database. An existing
                    // database can get the RSS Feeds entry through HandleUpgrade when its RSS
                    // folder is missing.
                    GenerateMailViewOptions( cfg );
                }

                // Compares only database versions, so a difference in either direction goes to
                // HandleUpgrade. The stored version is passed as the current one and this build's
                // version as the target.
                if ( VelnelinApplicationId.DatabaseVersion != applicationIdentity.DatabaseVersion )
                {
                    cfg.PluginContext.LoadTimeShell.ShowMessage( "Upgrading existing database, please wait..." );
                    try
                    {
                        // Perform upgrade
                        HandleUpgrade( cfg, applicationIdentity.DatabaseVersion,
                            VelnelinApplicationId.DatabaseVersion,
                            applicationIdentity.Id );
                    }
                    catch (Exception e)
                    {
                        // The error is logged before the splash closes and the message box
                        // appears, so the log holds it even if the dialog is dismissed.
                        BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());

                        // Reset load time shell
                        cfg.PluginContext.LoadTimeShell = null;
                        CloseSplash();

                        // Builds the folder path named in the message: the vendor folder and
                        // product folder under the user's local application data, where the
                        // message says Velnelin.log is kept.
                        string appDataDir = Path.Combine( Path.Combine(
                            Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData), "Jalrilix" ), "Velnelin" );
                        string message = string.Format( "{0}{1}{2}{3}{4}{5}{6}",
                            "Velnelin failed to upgrade its old database!\r\n", 
                            "\r\n",
                            "The error is logged in the file Velnelin.log located in:\r\n",
                            appDataDir, "\r\n",
                            "\r\n",
                            "We are very sorry for the inconvenience!" );
                        MessageBox.Show( message, "Velnelin - Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error );
                        // Returning from inside the try still runs the finally. Main then
                        // unsubscribes the power handler and returns this 1 as the exit code.
                        return 1;
                    }
                }

                IContentDataProvider provider = pluginContext.GetPlugin<IContentDataProvider>();
                // Loads the categories and rules and refreshes their metadata while the splash
                // still shows progress. The returned categories are handed to the main form.
                ICategoryCollection cat = InitializeContentProcessing( cfg );
                ILog logger = BugTracker.Logger;

                // Create MainForm
                main = new UI.UIMainForm();
                main.StartPosition = FormStartPosition.CenterScreen;

                // Initialize main form
                main.Initialize( cfg, cat );
            }
            finally
            {
                // Close splash screen
                try
                {
                    // cfg is still null when a failure happened before
                    // ConfigurationManager.Instance returned, so the shell is cleared only when a
                    // configuration exists.
                    if (cfg != null)
                    {
                        cfg.PluginContext.LoadTimeShell = null;
                    }
                    // Any exception from closing the splash is swallowed, so it cannot replace an
                    // exception already leaving the try block.
                    CloseSplash();
                }
                catch
                {
                }
            }

            // Reached only when the try block completed, so main is set here. The main form's
            // message loop then runs on this thread until the form closes.
            main.PrepareToActivate();
            main.Activate();
            // Run the user application
            System.Windows.Forms.Application.Run(main);

            return 0;
        }

        /// <summary>
        /// Moves a leftover beta database into the current product folder, after asking the user.
        /// It returns silently when the vendor folder, the product folder or the beta database file
        /// is missing, or when the hidden .upgraded marker already exists. The marker is written
        /// after a No, and after a completed move on Yes. The splash is hidden only while the
        /// dialog is open and shows progress messages afterwards.
        /// </summary>
        private static void CheckAndUpgradeVelnelinBeta()
        {
            // UITest calls this before it reads ConfigurationManager.Instance and before it sets
            // any LoadTimeShell, so the splash form is used directly as the shell.
            ILoadTimeShell shell = splash_;
            string appDataDir = Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData );
            // gen9Path is the vendor folder under local application data, and both the beta and
            // the current product folders are looked for inside it.
            string gen9Path = Path.Combine( appDataDir, "Jalrilix" );
            if (!Directory.Exists( gen9Path ))
            {
                return;
            }

            string velnelinBetaPath = Path.Combine( gen9Path, "Velnelin Beta" );
            string thisFile = null;

            // Check if allready upgraded
            string velnelinPath = Path.Combine( gen9Path, "Velnelin" );
            if (Directory.Exists( velnelinPath ))
            {
                thisFile = Path.Combine( velnelinPath, ".upgraded" );
                if (File.Exists( thisFile ))
                {
                    return;
                }
            }

            // Check if a beta
            if (!Directory.Exists( velnelinPath ))
            {
                return;
            }

            string velnelinBetaDatabase = Path.Combine( velnelinBetaPath, "Velnelin.sdb" );
            if (!File.Exists( velnelinBetaDatabase ))
            {
                return;
            }

            string message;
            DialogResult res;
            string velnelinPathDatabaseOld;

            message = "Velnelin detected the presence of a Velnelin Beta database on your computer.\r\n" + 
                "Do you want Velnelin to upgrade the existing database and start using it?\r\n"+
                "Click 'Yes' to upgrade, 'No' to leave the beta database intact and\r\n"+
                "start with a new database?";

            // The splash is hidden while the question dialog is open. The finally shows it again
            // on every path, including the early return after No.
            shell.Hide();
            try
            {
                res = MessageBox.Show( message, "Velnelin - Information", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );
                if (res != DialogResult.Yes)
                {
                    // Declining still writes the marker, so the beta database is left where it is
                    // and the question is not asked on later starts.
                    thisFile = Path.Combine( velnelinPath, ".upgraded" );
                    CreateUpgradeFile( thisFile );
                    return;
                }
            }
            finally
            {
                shell.Show();
            }

            if (!Directory.Exists( velnelinPath ))
            {
                Directory.CreateDirectory( velnelinPath );
                return;
            }

            // The beta file is first moved under a temporary .old name inside the product folder.
            // File.Move throws when its target exists, so the current Velnelin.sdb is deleted only
            // once the beta copy already sits beside it, and then the .old file takes its name.
            velnelinPathDatabaseOld = Path.Combine( velnelinPath, "Velnelin.sdb.old" );

            shell.ShowMessage( "Moving beta database to new path..." );
            File.Move( velnelinBetaDatabase, velnelinPathDatabaseOld );

            // If a new empty database has been created, delete it
            string velnelinPathDatabase = Path.Combine(velnelinPath, "Velnelin.sdb");
            if (File.Exists(velnelinPathDatabase))
            {
                shell.ShowMessage( "Deleting newer (empty) database..." );
                // Deleting the current database discards its contents. The prompt told the user
                // that Yes means using the beta database instead.
                File.Delete(velnelinPathDatabase);
            }

            shell.ShowMessage( "Renaming beta database..." );
            File.Move(velnelinPathDatabaseOld, velnelinPathDatabase);

            thisFile = Path.Combine( velnelinPath, ".upgraded" );
            // The marker is written only after both moves and the delete succeed. An exception
            // from File.Move or File.Delete leaves it unwritten and propagates out of this method
            // to UITest.
            CreateUpgradeFile( thisFile );

            shell.ShowMessage( "Beta database moved, about to be upgraded..." );
        }

        /// <summary>
        /// Creates an empty marker file, or opens an existing one without changing its content, and
        /// closes it at once. It then adds Hidden to the file's current attributes, so the
        /// attributes it already has are kept. Only the file's existence is checked later.
        /// </summary>
        private static void CreateUpgradeFile( string filePath )
        {
            using (FileStream stream = new FileStream( filePath, FileMode.OpenOrCreate ))
            {
            }

            File.SetAttributes( filePath, File.GetAttributes( filePath ) | FileAttributes.Hidden );
        }

        /// <summary>
        /// Upgrades the stored database from currentVersion to newVersion, then records newVersion
        /// in an identity with the same Id. An InvalidOperationException for a provider without
        /// upgrade support, or any exception from UpgradeDatabase, propagates to UITest, which
        /// reports it and exits with 1. The RSS folder repair afterwards has its own try, so its
        /// failures are only logged and never undo a finished upgrade.
        /// </summary>
        private static void HandleUpgrade( IConfigurationManager cm, int currentVersion,
            int newVersion, Guid identity )
        {
            // Get the database upgrader
            IPersistenceProvider dataProvider = cm.PluginContext.GetPlugin<IPersistenceProvider>();

            IUpgradeablePersistenceProvider dbUpgrader = dataProvider as IUpgradeablePersistenceProvider;

            if (dbUpgrader == null)
            {
                throw new InvalidOperationException( "The persistence plugin does not support upgrades" );
            }

            // The identity is rewritten only after UpgradeDatabase returns. If that call throws,
            // the stored version stays old and the upgrade is tried again on the next start; once
            // the identity is rewritten, later starts see matching versions and skip this method.
            dbUpgrader.UpgradeDatabase( currentVersion, newVersion );
            // Update the application identity with the new version of the database
            cm.Identity = new ApplicationIdentity( identity, newVersion );

            try
            {
                // Add RSS Feed special folder, if it is missing
                IFolder rssFeeds = FolderManager.Instance.GetFolder( FolderKind.RssFeeds );
                if (rssFeeds == null)
                {
                    IFolder root = FolderManager.Instance.GetFolder( FolderKind.Root );

                    Folder rssFeedsFolder = new Folder("RSS Feeds", FolderKind.RssFeeds);
                    rssFeedsFolder.DataId = Folder.RssFeedsFolderId;
                    root.Items.Add( rssFeedsFolder );

                    IFolderDataProvider folderProvider = cm.PluginContext.GetDataProviderFor<IFolderDataProvider>(typeof(IFolder));
                    folderProvider.Move( rssFeedsFolder, root );

                    // Add RSS Mail view option
                    AddRssMailViewOptions( cm );

                    // Delete mail view registry options
                    Registry.CurrentUser.DeleteSubKeyTree("Software\\Jalrilix\\Velnelin\\UI");
                }
            }
            catch (Exception e)
            {
                // The one-argument DeleteSubKeyTree throws ArgumentException when the key is
                // absent. That error, like any other in the repair, only reaches this log, and by
                // then the folder and the RSS column options may already be saved.
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
            }
        }

        /// <summary>
        /// Adds or replaces the 'RSS Feeds' entry in the stored MailView/VisibleColumns settings
        /// and leaves the other folders' entries as they were loaded. When nothing is stored yet,
        /// it starts from an empty collection. Save failures are only logged.
        /// </summary>
        private static void AddRssMailViewOptions( IConfigurationManager cfgManager )
        {
            IUserDefinedDataProvider provider = cfgManager.PluginContext.GetDataProviderFor<IUserDefinedDataProvider>(typeof(IProperty));
            // MailView/VisibleColumns
            string mailViewSetting = "MailView/VisibleColumns";
            IPropertyCollection loadedProperties = provider.Load(mailViewSetting);
            if (loadedProperties == null)
            {
                loadedProperties = new PropertyCollection();
            }
            // rssFeedsOptions is the same object as loadedProperties, so the assignment below
            // changes the collection that is saved.
            IPropertyCollection rssFeedsOptions = loadedProperties;

            // Uses Sender where mail folders use From, matching the RSS Feeds entry that
            // GenerateMailViewOptions writes for new databases.
            rssFeedsOptions["RSS Feeds"] = BuildFolderOptions(cfgManager, "RSS Feeds",
                                                              new string[] { "Sent", "Received", "Sender", "Subject" },
                                                              new double[] { 22.2, 22.2, 23.2, 87.6 });

            // Save the property
            try
            {
                // Saves the whole loaded collection back, not just the RSS entry.
                provider.Save(mailViewSetting, loadedProperties);
            }
            catch (Exception e)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
            }
        }

        /// <summary>
        /// Loads the categories with a new DataFilter, refreshes their topic data and loads the
        /// rules with the same filter. The metadata update processor then runs over each rule and
        /// finally over the whole category collection, each time with a new
        /// ContentProcessorContext. LoadTimeShell must be set before this is called, because
        /// ShowMessage is called on it without a null check.
        /// </summary>
        private static ICategoryCollection InitializeContentProcessing( IConfigurationManager cfg )
        {
            // The metadata repository plugin is requested before any loading, and its return value
            // is not kept.
            cfg.PluginContext.GetPlugin<ContentMetaDataRepository>();
            IContentDataProvider persister = cfg.PluginContext.GetPlugin<IContentDataProvider>();
            ILoadTimeShell shell = cfg.PluginContext.LoadTimeShell;

            // Initial load - load the topic references
            shell.ShowMessage( "Loading channels..." );
            DataFilter filter = new DataFilter();
            ICategoryCollection cat = persister.LoadCategories( filter );
            // Then load the referenced topic data
            shell.ShowMessage( "Loading topics..." );
            persister.RefreshAllCategories( cat );
            IRuleCollection rules = persister.LoadRules( filter );

            // Update the metadata of the rules
            IContentMetadataUpdateProcessor metadataUpdater = cfg.PluginContext.GetPlugin<IContentMetadataUpdateProcessor>();
            foreach (IRule rule in rules)
            {
                metadataUpdater.Process( rule, new ContentProcessorContext( cfg.PluginContext ) );
            }
            // Update the metadata of the channels
            metadataUpdater.Process( cat, new ContentProcessorContext( cfg.PluginContext ) );

            return (cat);
        }

        /// <summary>
        /// Writes the initial MailView/VisibleColumns settings for a new database, with one entry
        /// per folder name. Local Folders, Inbox, Junk, Search Filters and Deleted Items list Sent,
        /// Received, From and Subject. Outbox, Sent Items and Drafts list Sent, To, CC, BCC and
        /// Subject, and RSS Feeds uses Sender instead of From. A save failure is logged and shown
        /// in a message box, and startup continues; the BuildFolderOptions calls sit outside the
        /// try, so their exceptions propagate.
        /// </summary>
        private static void GenerateMailViewOptions( IConfigurationManager cfgManager )
        {
            IPropertyCollection rootObject = new PropertyCollection();
            // Each widths array is read by index alongside its names array, so the two must have
            // the same length. A shorter widths array makes BuildFolderOptions throw
            // IndexOutOfRangeException when a trailing column matches.
            rootObject["Local Folders"] = BuildFolderOptions( cfgManager, 
                "Local Folders", new string[] { "Sent", "Received", "From", "Subject" }, new double[] { 22.2, 22.2, 23.2, 87.6 } );
            rootObject["Inbox"] = BuildFolderOptions( cfgManager, 
                "Inbox", new string[] { "Sent", "Received", "From", "Subject" }, new double[] { 22.2, 22.2, 23.2, 87.6 } );
            rootObject["Junk"] = BuildFolderOptions( cfgManager,
                "Junk", new string[] { "Sent", "Received", "From", "Subject" }, new double[] { 22.2, 22.2, 23.2, 87.6 } );
            rootObject["Search Filters"] = BuildFolderOptions( cfgManager,
                "Search Filters", new string[] { "Sent", "Received", "From", "Subject" }, new double[] { 22.2, 22.2, 23.2, 87.6 } );
            rootObject["Deleted Items"] = BuildFolderOptions( cfgManager,
                "Deleted Items", new string[] { "Sent", "Received", "From", "Subject" }, new double[] { 22.2, 22.2, 23.2, 87.6 } );
            rootObject["Outbox"] = BuildFolderOptions( cfgManager,
                "Outbox", new string[] { "Sent", "To", "CC", "BCC", "Subject" }, new double[] { 22.2, 23.2, 23.2, 23.2, 87.6 } );
            rootObject["Sent Items"] = BuildFolderOptions( cfgManager,
                "Sent Items", new string[] { "Sent", "To", "CC", "BCC", "Subject" }, new double[] { 22.2, 23.2, 23.2, 23.2, 87.6 } );
            rootObject["Drafts"] = BuildFolderOptions( cfgManager,
                "Drafts", new string[] { "Sent", "To", "CC", "BCC", "Subject" }, new double[] { 22.2, 23.2, 23.2, 23.2, 87.6 } );
            rootObject["RSS Feeds"] = BuildFolderOptions( cfgManager, "RSS Feeds",
                new string[] { "Sent", "Received", "Sender", "Subject" }, new double[] { 22.2, 22.2, 23.2, 87.6 } );

            try
            {
                IUserDefinedDataProvider provider = cfgManager.PluginContext.GetDataProviderFor<IUserDefinedDataProvider>(typeof(IProperty));
                provider.Save("MailView/VisibleColumns", rootObject);
            }
            catch (Exception e)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());

                MessageBox.Show( "Error saving the view options" );
            }
        }

        /// <summary>
        /// Builds one folder's column settings: a Property named after the folder, holding a
        /// collection with one entry for every property descriptor of the message provider.
        /// Presentable descriptors get a width and a visible value, and all others get only visible
        /// -1. Names are matched against columnNames without regard to case.
        /// </summary>
        private static IProperty BuildFolderOptions(IConfigurationManager cfgManager, string folderName,
            string[] columnNames, double[] columnWidths )
        {
            // Listed columns get visible values that start at this offset: the first listed column
            // gets 3, the second 4, and so on.
            const int columnSeed = 3;

            IProperty folder = new Property(folderName);
            IPropertyCollection folderCollection = new PropertyCollection();
            folder.Values.Add(folderCollection);

            IPluginContext pluginContext = cfgManager.PluginContext;
            IMessageDataProvider emailProvider = cfgManager.PluginContext.GetDataProviderFor<IMessageDataProvider>(typeof(IMessage));
            IPropertyDescriptorCollection emailProperties = emailProvider.PropertyDescriptors;
            foreach ( IPropertyDescriptor desc in emailProperties )
            {
                // Every descriptor, presentable or not, gets an entry named after it, so the
                // stored settings cover every message property the provider reports.
                IProperty property = new Property(desc.Name);
                IPropertyCollection propertyCollection = new PropertyCollection();
                property.Values.Add(propertyCollection);

                if ( (desc.Flags & PropertyDescriptorFlags.Presentable) != 0 )
                {
                    // Linear search that leaves idx equal to columnNames.Length when nothing
                    // matches. With the columns Sent, Received, From, Subject, a descriptor named
                    // 'subject' stops at idx 3 and gets width columnWidths[3] = 87.6 and visible 3
                    // + 3 = 6. An unlisted presentable descriptor runs off the end and gets width
                    // 20.0 and visible -1.
                    int idx = 0;
                    foreach ( string column in columnNames )
                    {
                        if ( String.Compare( column, desc.Name, true ) == 0 )
                        {
                            break;
                        }
                        idx++;
                    }
                    // An unlisted presentable column still stores a width of 20.0, with visible
                    // -1.
                    if ( idx >= columnNames.Length )
                    {
                        idx = -1;
                        propertyCollection.Add( new Property( "width", 20.0 ) );
                    }
                    else
                    {
                        propertyCollection.Add( new Property( "width", columnWidths[idx] ) );
                        idx += columnSeed;
                    }
                    propertyCollection.Add( new Property( "visible", idx ) );
                }
                else
                {
                    // Non-presentable descriptors get no width entry at all, only visible -1.
                    propertyCollection.Add( new Property( "visible", -1 ) );
                }

                // Entries follow the order in which the message provider returns its descriptors,
                // not the order of columnNames; the listed order shows only in the visible
                // numbers.
                folderCollection.Add( property );
            }

            return folder;
        }

    }
}
