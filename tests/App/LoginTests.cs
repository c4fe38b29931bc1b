/*
 * Runs sign-in end to end against the wallet server: document 1020304050 is enrolled and goes
 * straight to the home, while 1030405060 and 1040506070 are not enrolled and have to pass the
 * identity form, and then either a code that the server texts or a questionnaire. The code is read
 * from the last message in Server.Outbox, and the tests then check the server's user record
 * (EnrolledType, Attempts, TermsDate). Other tests cover logging out and the session ending after
 * the owner's SessionTimeOut without a user action.
 */
using System.Linq;
using System.Threading;
using Xunit;

namespace BilleteraMovil.Tests.App
{
    /// <summary>Sign-in, identity validation of a device not yet enrolled, log out and session end.</summary>
    public class LoginTests
    {
        [Fact]
        public void AnEnrolledUserSignsInToTheHome()
        {
            using var run = new AppRun();

            run.StartLoggedIn("1020304050");

            run.Screen.WaitFor(text => text.Contains("ANA MARIA PEREZ GOMEZ"), 30);
        }

        /// <summary>Fills the identity form of a user who is not enrolled and sends it.</summary>
        static void SendIdentityForm(AppRun run, string phone, string email, string issueDate, bool acceptTerms = true)
        {
            // Waits up to 60 seconds, because the form shows only after sign-in has gone through
            // the server.
            run.Screen.WaitFor(text => text.Contains("entry txtPhoneNumber"), 60);
            run.Screen.Type("txtPhoneNumber", phone);
            run.Screen.Type("txtEmail", email);
            // Tapping the date field opens a date dialog whose entry is "date"; OK confirms the
            // typed date.
            run.Screen.Tap("txtIdentificationIssueDate");
            run.Screen.Type("date", issueDate);
            run.Screen.Tap("OK");
            if (acceptTerms)
                run.Screen.Tap("switch");
            run.Screen.Tap("Continuar");
        }

        static void TypeCode(AppRun run, string code)
        {
            run.Screen.WaitFor(text => text.Contains("Ingresa el código que enviamos"), 30);
            // The code goes in one digit at a time on the keypad, then OK.
            foreach (char digit in code)
                run.Screen.Tap(digit.ToString());
            run.Screen.Tap("OK");
        }

        [Fact]
        public void AUserValidatesWithTheCodeSentToThePhoneAndIsEnrolled()
        {
            using var run = new AppRun();
            run.StartApp();
            run.LogIn("1030405060");

            SendIdentityForm(run, "3001234567", "carlos.ruiz@correo.co", "15/03/2010");
            run.Screen.WaitFor(text => text.Contains("Ingresa el código que enviamos"), 30);
            // The sent code is the last space-separated word of the last message the server sent.
            TypeCode(run, run.Server.Outbox.Last().Split(' ').Last());
            run.Screen.WaitFor(text => text.Contains("Tu identidad fue validada con éxito."), 30);
            run.Screen.Tap("Entiendo");

            run.Screen.WaitFor(text => text.Contains("tabs: Inicio* | Mi Perfil") && text.Contains("CARLOS ANDRES RUIZ DIAZ"), 30);
            var user = run.Server.Users.Find(u => u.DocumentNumber == "1030405060");
            // A code validation leaves the user enrolled with type 3 and a terms acceptance date;
            // the questionnaire below gives type 4.
            Assert.Equal(3, user.EnrolledType);
            Assert.NotNull(user.TermsDate);
        }

        [Fact]
        public void AWrongCodeIsRefusedAndCostsAnAttempt()
        {
            using var run = new AppRun();
            run.StartApp();
            run.LogIn("1030405060");

            SendIdentityForm(run, "3001234567", "carlos.ruiz@correo.co", "15/03/2010");
            run.Screen.WaitFor(text => text.Contains("Ingresa el código que enviamos"), 30);
            // Always types a wrong code: if the sent message ends in 000000 it types 111111,
            // otherwise 000000.
            TypeCode(run, run.Server.Outbox.Last().EndsWith("000000") ? "111111" : "000000");

            run.Screen.WaitFor(text => text.Contains("El código de verificación no es válido o ya venció."), 30);
            var user = run.Server.Users.Find(u => u.DocumentNumber == "1030405060");
            // After one wrong code the user is still unenrolled (type 0) and the record shows 2
            // attempts.
            Assert.Equal((0, 2), (user.EnrolledType, user.Attempts));
        }

        [Fact]
        public void TheIdentityFormNeedsTheTermsAndDataThatTheBureauKnows()
        {
            using var run = new AppRun();
            run.StartApp();
            run.LogIn("1030405060");

            // The issue date is one day off from the 15/03/2010 that passes in the other tests, so
            // the bureau check fails once the terms are accepted.
            SendIdentityForm(run, "3001234567", "carlos.ruiz@correo.co", "16/03/2010", acceptTerms: false);
            run.Screen.WaitFor(text => text.Contains("Debes aceptar los términos y condiciones para continuar."), 30);
            // Closes the terms alert; the form keeps what was typed, so only the switch and
            // Continuar need to be repeated.
            run.Screen.Back();
            run.Screen.Tap("switch");
            run.Screen.Tap("Continuar");

            run.Screen.WaitFor(text => text.Contains("No fue posible validar tu identidad con los datos ingresados."), 30);
            // The failed bureau check also leaves 2 attempts on the user record.
            Assert.Equal(2, run.Server.Users.Find(u => u.DocumentNumber == "1030405060").Attempts);
        }

        [Fact]
        public void AUserTheBureauCannotTextAnswersTheQuestionnaire()
        {
            using var run = new AppRun();
            run.StartApp();
            run.LogIn("1040506070");

            SendIdentityForm(run, "3209876543", "luisa.gomez@correo.co", "22/07/2012");
            run.Screen.WaitFor(text => text.Contains("¿En qué ciudad abrió su primera cuenta?"), 30);
            // The questionnaire's answers are tapped by their text.
            run.Screen.Tap("medellín");
            run.Screen.Tap("no tengo crédito de vehículo");
            run.Screen.Tap("Continuar");
            run.Screen.WaitFor(text => text.Contains("Tu identidad fue validada con éxito."), 30);
            run.Screen.Tap("Entiendo");

            run.Screen.WaitFor(text => text.Contains("LUISA FERNANDA GOMEZ ROJAS"), 30);
            // The questionnaire path enrolls the user with type 4, unlike the 3 given by the
            // texted code.
            Assert.Equal(4, run.Server.Users.Find(u => u.DocumentNumber == "1040506070").EnrolledType);
        }

        [Fact]
        public void LoggingOutReturnsToTheSignInPageAndTheUserSignsInAgain()
        {
            using var run = new AppRun();
            run.StartLoggedIn();

            run.Screen.Tap("Mi Perfil");
            run.Screen.Tap("Cerrar Sesión");
            run.Screen.WaitFor(text => text.Contains("¿Seguro que desea cerrar sesión?"), 10);
            run.Screen.Tap("Si");
            // LogIn waits up to 60 seconds for the document entry, which covers the way back to
            // the sign-in page after logging out.
            run.LogIn("1020304050");

            run.Screen.WaitFor(text => text.Contains("tabs: Inicio* | Mi Perfil") && text.Contains("ANA MARIA PEREZ GOMEZ"), 60);
        }

        [Fact]
        public void TheSessionEndsAfterTheOwnersSessionTimeWithoutAUserAction()
        {
            using var run = new AppRun();
            // The owner's session limit is set to 20 seconds in the data before the app first
            // starts.
            run.Server.TablesOwner["Owners"][0]["SessionTimeOut"] = "00:00:20";
            run.StartLoggedIn();

            // The restart keeps the same device folder, so the second run starts with what the
            // first run stored; the timing below counts from this second sign-in.
            run.RestartApp();
            run.LogIn("1020304050");
            run.Screen.WaitFor(shown => shown.Contains("tabs: Inicio* | Mi Perfil") && !shown.Contains("-- popup"), 60);
            // Four taps 8 seconds apart span about 32 seconds, longer than the 20-second limit, so
            // the session lasts only because each tap counts as a user action.
            for (int action = 0; action < 4; action++)
            {
                Assert.DoesNotContain("Tu sesión ha caducado", run.Screen.Tap("Inicio"));
                // 8 seconds is under the 20-second limit, so no tap may find the session expired.
                Thread.Sleep(8000);
            }

            // Once the user stops, the session ends; the alert may come before the sign-in page has loaded.
            run.Screen.WaitFor(shown => shown.Contains("Tu sesión ha caducado") && shown.Contains("web: http://localhost:5080/connect/"), 90);
        }
    }
}
