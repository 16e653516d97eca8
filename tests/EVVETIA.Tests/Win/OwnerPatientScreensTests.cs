/*
 * Each test drives a screen's code the way the screen itself does. Static saves on Win view model
 * types are looked up by full name and invoked through reflection, and list view models are opened
 * through the fixture and read back by property or command. Every save returns a ResponseProxy
 * whose Data holds the new id as text; the tests parse it with Guid.Parse and compare it with the
 * row that is shown. The calendar tests build CalendarViewModel and the Telerik drag-drop types
 * directly. Names end in a fresh GUID, so a search by name finds only the record this test saved.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Patient;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// The owner, patient, referring vet and appointment screens' saves and lists, through their view
    /// models against the web API stand-in.
    /// </summary>
    [Collection("PortalApi")]
    public class OwnerPatientScreensTests
    {
        /// <summary>
        /// Taken from CommonResource's type so that Win.GetType can resolve any Win type by its
        /// full name.
        /// </summary>
        private static readonly Assembly Win = typeof(CommonResource).Assembly;

        /// <summary>The screens' static saves, called as the screens call them.</summary>
        private static object Call(string type, string method, params object[] args)
        {
            // GetType with true throws on an unknown name instead of returning null. Invoke with a
            // null target works only for static methods, and GetMethod by name alone throws
            // AmbiguousMatchException if the method is overloaded.
            return Win.GetType(type, true).GetMethod(method).Invoke(null, args);
        }

        [Fact]
        public void AnOwnerSavedFromTheFormIsFoundByTheListsSearch()
        {
            PortalApiFixture.SignIn("_ListOwners");
            string last = "Owner" + Guid.NewGuid().ToString("N");
            var form = new Owner { Title = "Ms.", FirstName = "Ada", LastName = last, Address = "3 Elm Rd", City = "Hull", EmailAddress = "ada@example.com", CountryID = 2 };

            var saved = (ResponseProxy)Call("EVVETIA.Win.ViewModels.Client.AddClientViewModel", "SaveOwner", form);
            object list = PortalApiFixture.Open("EVVETIA.Win.ViewModels.Client.ListOwnersViewModel");
            // Searching by the unique last name leaves exactly one owner, so Assert.Single can
            // pick it.
            PortalApiFixture.Get<ICommand>(list, "SearchOwnerCommand").Execute(last);

            Owner shown = Assert.Single(PortalApiFixture.Get<List<Owner>>(list, "Owners"));
            Assert.Equal(Guid.Parse(saved.Data.ToString()), shown.ID);
            // xUnit compares object arrays element by element with Equals, so CountryID must come
            // back as the same boxed int.
            Assert.Equal(new object[] { "Ms.", "3 Elm Rd", "Hull", "ada@example.com", 2 }, new object[] { shown.Title, shown.Address, shown.City, shown.EmailAddress, shown.CountryID });
        }

        [Fact]
        public void APatientSavedForAnOwnerShowsInTheListAndOnTheOwnersTab()
        {
            PortalApiFixture.SignIn("_ListPatient");
            string name = "Pet" + Guid.NewGuid().ToString("N");
            // The owner is saved first so the patient can carry its id. The patient's
            // ClientLastName is then expected to be filled from this owner.
            var owner = (ResponseProxy)Call("EVVETIA.Win.ViewModels.Client.AddClientViewModel", "SaveOwner", new Owner { FirstName = "Al", LastName = "Young" });
            Guid ownerId = Guid.Parse(owner.Data.ToString());
            var form = new PatientModel { PatientName = name, SpeciesID = 2, Species = "Feline", Sex = "Female Spayed", ClientID = ownerId };

            var saved = (ResponseProxy)Call("EVVETIA.Win.ViewModels.Patient.NewPatientViewModel", "SavePatient", form);
            object list = PortalApiFixture.Open("EVVETIA.Win.ViewModels.Patient.ListPatientsViewModel");
            PortalApiFixture.Get<ICommand>(list, "SearchPatientCommand").Execute(name);

            PatientModel shown = Assert.Single(PortalApiFixture.Get<List<PatientModel>>(list, "Patients"));
            Assert.Equal(Guid.Parse(saved.Data.ToString()), shown.ID);
            Assert.Equal(new object[] { ownerId, "Young", "Female Spayed" }, new object[] { shown.ClientID, shown.ClientLastName, shown.Sex });
            // The owner tab's lookup by client id must return the same patient.
            Assert.Equal(name, Assert.Single(CommonResource.GetPatientListByClientId(ownerId)).PatientName);
        }

        [Fact]
        public void TheMedicalRecordSearchFindsPatientsBySpeciesBreedAndTheDiagnosesOfTheirCharts()
        {
            PortalApiFixture.SignIn("_ListPatient");
            string breed = "Breed" + Guid.NewGuid().ToString("N");
            Guid diagnosis = Guid.NewGuid();
            // Wraps the static save and parses the new id from the response.
            Func<PatientModel, Guid> save = p => Guid.Parse(((ResponseProxy)Call("EVVETIA.Win.ViewModels.Patient.NewPatientViewModel", "SavePatient", p)).Data.ToString());
            // All three patients share the breed. Two share the species id, and only this one gets
            // a chart.
            Guid charted = save(new PatientModel { PatientName = "Kit", SpeciesID = 2, Sex = "Female Spayed", Breed = breed });
            save(new PatientModel { PatientName = "Tom", SpeciesID = 2, Sex = "Male", Breed = breed });
            save(new PatientModel { PatientName = "Rex", SpeciesID = 1, Sex = "Female Spayed", Breed = breed });
            PortalApiFixture.Save(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, new { PatientID = charted, Diagnoses = new[] { diagnosis } });
            object list = PortalApiFixture.Open("EVVETIA.Win.ViewModels.Patient.ListPatientsViewModel");
            MethodInfo search = list.GetType().GetMethod("SearchMedicalRecords");

            search.Invoke(list, new object[] { new MedicalRecordSearchProxy { SpeciesTypeIDs = 2, Breed = breed } });
            // Species and breed alone match the two patients with species id 2, in the order
            // shown.
            Assert.Equal(new[] { "Kit", "Tom" }, PortalApiFixture.Get<List<PatientModel>>(list, "SearchPatients").Select(p => p.PatientName));

            // This search has no species filter, but the patient with the other species id shares
            // sex and breed and has no chart with the diagnosis, so only the charted patient
            // remains.
            search.Invoke(list, new object[] { new MedicalRecordSearchProxy { Breed = breed, Sex = "Female Spayed", RecordType = 2, DigTypes = diagnosis.ToString() } });
            Assert.Equal(charted, Assert.Single(PortalApiFixture.Get<List<PatientModel>>(list, "SearchPatients")).ID);
        }

        [Fact]
        public void AReferringVetSavedFromTheFormIsListedWithoutThePracticesOwnVets()
        {
            PortalApiFixture.SignIn("_ListReferrringVet");
            string last = "Vet" + Guid.NewGuid().ToString("N");
            var form = new ReferralVat { Title = "Dr.", FirstName = "Di", LastName = last, Address = "9 Oak Ln", City = "York", ReferringVetPracticeName = "Oak Clinic" };

            var saved = (ResponseProxy)Call("EVVETIA.Win.ViewModels.Referral.AddReferringVetViewModel", "SaveVet", form);
            List<ReferralVat> vets = PortalApiFixture.Get<List<ReferralVat>>(PortalApiFixture.Open("EVVETIA.Win.ViewModels.Referral.ReferralViewModel"), "Referrals");

            ReferralVat shown = Assert.Single(vets, v => v.LastName == last);
            Assert.Equal(new object[] { Guid.Parse(saved.Data.ToString()), "Oak Clinic" }, new object[] { shown.VetID, shown.ReferringVetPracticeName });
            // Matches an exact last name "Vet", so the saved vet, whose last name only begins with
            // "Vet", is not counted here.
            Assert.DoesNotContain(vets, v => v.LastName == "Vet" && v.FirstName == "Vera");
        }

        [Fact]
        public void AnAppointmentMovedToAnotherSlotReadsBackThereWithItsPatientsName()
        {
            PortalApiFixture.SignIn("_Calendar");
            ((UserSetting)Application.Current.Properties["UserSetting"]).DateFormat = "MM/dd/yyyy";
            var patient = (ResponseProxy)Call("EVVETIA.Win.ViewModels.Patient.NewPatientViewModel", "SavePatient", new PatientModel { PatientName = "Rex" });
            // The move goes to 14:15 on the same day, from a 10:00 start.
            DateTime day = DateTime.Today.AddDays(400), start = day.AddHours(10), moved = day.AddHours(14).AddMinutes(15);
            var booking = new AppointmentModel { Type = 350, Date = day, StartTime = start, EndTime = start.AddMinutes(30), PatientID = Guid.Parse(patient.Data.ToString()) };
            Guid id = Guid.Parse(AddAppointmentViewModel.SaveAppointment(booking).Data.ToString());

            // The request CustomDragDropBehavior.Drop sends for a drop on the 14:15 slot.
            dynamic slot = new ExpandoObject();
            slot.appointmentId = id;
            // With "h:mm:ss tt", the moved start is written in 12-hour form with AM/PM, for
            // example 2:15:00 PM.
            slot.startTime = moved.ToString("MM/dd/yyyy h:mm:ss tt");
            slot.endTime = moved.AddMinutes(30).ToString("MM/dd/yyyy h:mm:ss tt");
            slot.modifiedById = Guid.NewGuid();
            // The update must report "Ok" before the calendar is read back.
            Assert.Equal("Ok", APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Patient.UPDATE_APPOINTMENT_SLOT, SourceIdenfifier.EVVETIA, slot).Message);

            var calendar = new CalendarViewModel(null);
            // Load fills Appointments for the given day. Subject is expected to hold the patient's
            // name.
            calendar.Load(day);
            Task shown = Assert.Single(calendar.Appointments);
            Assert.Equal(new object[] { id, moved, moved.AddMinutes(30), "Rex" }, new object[] { shown.AptId, shown.Start, shown.End, shown.Subject });
        }

        [Fact]
        public void AnAppointmentDroppedOnAnotherSlotOpensInTheFormAtThatSlot()
        {
            PortalApiFixture.SignIn("_Calendar");
            DateTime day = DateTime.Today.AddDays(500), start = day.AddHours(9), moved = day.AddDays(1).AddHours(11);
            AddAppointmentViewModel.SaveAppointment(new AppointmentModel { Type = 350, Date = day, StartTime = start, EndTime = start.AddMinutes(30) });
            var calendar = new CalendarViewModel(null);
            calendar.Load(day);

            // A drop moves the tile in place (base.Drop), with no reload.
            Task tile = Assert.Single(calendar.Appointments);
            // Setting Start and End on the tile stands for the in-place move a drop makes. The
            // tile moves to 11:00 on the next day.
            tile.Start = moved;
            tile.End = moved.AddMinutes(30);

            // Find must build the form's model from the tile's current times, so Date becomes the
            // next day, not the day that was loaded.
            AppointmentModel opened = calendar.Find(tile);
            Assert.Equal(new object[] { moved.Date, moved, moved.AddMinutes(30) }, new object[] { opened.Date, opened.StartTime, opened.EndTime });
        }

        [Fact]
        public void AnAppointmentCopiedByTheScheduleKeepsItsOwnerPatientNoteTypeAndSlot()
        {
            var tile = new Task { AptId = Guid.NewGuid(), Start = DateTime.Today.AddHours(9), End = DateTime.Today.AddHours(10), Subject = "Rex", ClientID = Guid.NewGuid(), ClientName = "Jo Owner", PatientID = Guid.NewGuid(), PatientName = "Rex", NoteId = Guid.NewGuid(), AppointmentType = 350, TimeSlot = "9:00" };

            // Copy returns an object, so the result is cast back before its fields are compared.
            var copy = (Task)tile.Copy();

            Assert.Equal(new object[] { tile.AptId, tile.Start, tile.ClientID, "Jo Owner", tile.PatientID, "Rex", tile.NoteId, 350, "9:00" },
                new object[] { copy.AptId, copy.Start, copy.ClientID, copy.ClientName, copy.PatientID, copy.PatientName, copy.NoteId, copy.AppointmentType, copy.TimeSlot });
        }

        [Fact]
        public void AnAppointmentEndingAtMidnightCannotBeDroppedButOneJustAfterMidnightCan()
        {
            PortalApiFixture.SignIn("_Calendar");
            DateTime day = DateTime.Today.AddDays(500);
            // Builds a drag state with one tile whose destination slot has the tile's own times
            // and an empty appointments source, so the only thing tested is the time range.
            Func<DateTime, DateTime, bool> canDrop = (start, end) =>
            {
                var tile = new Task { Start = start, End = end };
                return new CustomDragDropBehavior().CanDrop(new Telerik.Windows.Controls.DragDropState
                {
                    Appointment = tile,
                    DraggedAppointments = new[] { tile },
                    DestinationSlots = new[] { new Telerik.Windows.Controls.ScheduleView.Slot(start, end) },
                    DestinationAppointmentsSource = new List<Task>(),
                });
            };

            // A slot from 23:30 ending exactly at the next midnight is refused; a slot from 00:15
            // to 00:45 is accepted.
            Assert.False(canDrop(day.AddHours(23).AddMinutes(30), day.AddDays(1)));
            Assert.True(canDrop(day.AddMinutes(15), day.AddMinutes(45)));
        }

        [Fact]
        public void AnOwnerSavedIsFoundByThePatientFormsOwnerSearch()
        {
            PortalApiFixture.SignIn("_ListOwners");
            string last = "Owner" + Guid.NewGuid().ToString("N");

            var saved = (ResponseProxy)Call("EVVETIA.Win.ViewModels.Client.AddClientViewModel", "SaveOwner", new Owner { FirstName = "Ada", LastName = last });

            // The lower-cased last name still finds the newly saved owner, so the drop-down search
            // ignores case and includes owners saved after sign-in.
            Assert.Equal(Guid.Parse(saved.Data.ToString()), Assert.Single(CommonResource.GetAllClientsForDDL(last.ToLower(), null)).ID);
        }
    }
}
