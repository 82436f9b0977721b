/*
 * Drives a medical claim questionnaire one server-issued question at a time, then hands off to an
 * outcome page at the end. Initialize starts LoadNextState, which builds the state machine context
 * on first use, sends it to the policy client and appends each returned question to Questions.
 * That collection grows as a running history in which only the last item is enabled and
 * answerable. Answers arrive through UpdateCommand, MakeNewClaimCommand or a bound Answer change,
 * and NextCommand is enabled only while the last question holds an answer. SearchCommand fills the
 * last question's AnswersSource from condition, GP practice or provider searches, reading earlier
 * answers in Questions to choose search parameters.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.StateMachine;
using Zalnetra.Mobile.Common.Entities.StateMachine.Answers;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.WorkFlow;
using Zalnetra.Mobile.Models;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims.Medical
{
    public class MedicalClaimConditionPageModel : BasePageModelProcess
    {
        /// <summary>
        /// Button captions; OK_TEXT is shown only while a GPFetch or BackTrack question is current,
        /// and NEXT_TEXT for every other visible question.
        /// </summary>
        private const string NEXT_TEXT = "Next";
        private const string OK_TEXT = "OK";

        /// <summary>
        /// Raised after a visible question is appended; the argument is its zero-based position in
        /// Questions (Questions.Count - 1), not the one-based Index stored on the question.
        /// </summary>
        public event System.EventHandler<QuestionAddedEventArgs> QuestionAdded;

        /// <summary>
        /// Name of the member an autocomplete control displays; every answer DTO built by the
        /// search methods below sets DisplayText from the search result's name or description.
        /// </summary>
        public string AutocompleteDispayPath
        {
            get { return "DisplayText"; }
        }

        private string _submitText;
        public string SubmitText
        {
            // A null backing field falls back to NEXT_TEXT, so the caption is never empty even
            // before the constructor assigns it.
            get { return _submitText ?? NEXT_TEXT; }
            set
            {
                _submitText = value;
                RaisePropertyChanged(nameof(SubmitText));
            }
        }

        /// <summary>
        /// State machine context
        /// </summary>
        private StateMachineContextDto _stateMachineContext;
        /// <summary>
        /// Counts only questions added to Questions; ProcessingStart steps are skipped, so the
        /// first visible question gets Index 1 and the third gets Index 3 while QuestionAdded
        /// reports position 2.
        /// </summary>
        private int _currentIndexQuestion;
        private ObservableCollection<StateQuestionExtend> _questions;
        /// <summary>
        /// Created once in the constructor and reused; LoadNextState fills it only when the flow
        /// reaches the outcome step or the end of the workflow.
        /// </summary>
        private MedicalClaimOutcomeParameter _parameterOutcome;
        public ObservableCollection<StateQuestionExtend> Questions
        {
            get { return _questions; }
            set
            {
                _questions = value;
                RaisePropertyChanged(nameof(Questions));
            }
        }

        /// <summary>
        /// Constructor.
        /// Navigation and Data Services are dependency injected
        /// </summary>
        /// <param name="navigationService"></param>
        public MedicalClaimConditionPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            IsBackArrowVisible = false;
            // The outcome parameter object must exist before LoadNextState can populate it at the
            // end of the flow.
            _parameterOutcome = new MedicalClaimOutcomeParameter();
            SubmitText = NEXT_TEXT;
        }

        /// <summary>
        /// LoadNextState is async void, so this returns at its first await and the first question
        /// appears later, once the server has replied.
        /// </summary>
        public override async Task Initialize()
        {
            LoadNextState();
        }

        #region Commands

        private ICommand _nextCommand;
        /// <summary>
        /// The command is created lazily and cached; CanExecute depends only on the last question's
        /// inner Question.Answer, so ChangeCanExecute must be raised whenever that answer or the
        /// last item changes.
        /// </summary>
        public ICommand NextCommand =>
             _nextCommand ?? (_nextCommand = new Command
            (
                    () => { NextClick(); },
                    () => { return Questions?.LastOrDefault()?.Question?.Answer != null; }
                ));

        /// <summary>
        /// Next is just another round of the state machine; LoadNextState returns early when the
        /// current context question has no answer.
        /// </summary>
        private void NextClick()
        {
            LoadNextState();
        }

        private Command<string> _searchCommand;
        public Command<string> SearchCommand
        {
            get { return _searchCommand ?? (_searchCommand = new Command<string>((x) => { Search(x); })); }
        }

        /// <summary>
        /// async void, so callers cannot await results; whatever the last question's type,
        /// AnswersSource is overwritten, and a type with no matching case or a failed search leaves
        /// it null.
        /// </summary>
        private async void Search(string searchText)
        {
            var currentQuestion = Questions?.LastOrDefault();

            if (currentQuestion != null)
            {
                IList dataSource = null;

                // Hospital searches always take the condition-aware path with the hospital type,
                // provider searches take the plain path, and specialist or therapist searches take
                // the condition-aware path, both using the type derived from an earlier answer by
                // SearchType.
                switch (currentQuestion.Question.QuestionType)
                {
                    case QuestionTypes.ConditionSearch:
                        dataSource = await SearchConditionAnswers(searchText);
                        break;
                    case QuestionTypes.GpPracticeSearch:
                        dataSource = await SearchGpPractice(searchText);
                        break;
                    case QuestionTypes.HospitalSearch:
                        dataSource = await SearchProvider(searchText, true, (int)ProviderSearchTypes.Hospital);
                        break;
                    case QuestionTypes.ProviderSearch:
                        dataSource = await SearchProvider(searchText, false, SearchType());
                        break;
                    case QuestionTypes.SpecialistTherapistSearch:
                        dataSource = await SearchProvider(searchText, true, SearchType());
                        break;
                }
                // Assigned to the last question only, so results for a question the user has
                // already moved past are not rendered against it.
                currentQuestion.AnswersSource = dataSource;
            }
        }

        private ICommand _updateCommand;
        public ICommand UpdateCommand
        {
            get { return _updateCommand ?? (_updateCommand = new Command<AnswerBase>((x) => { ExecuteUpdateCommand(x); })); }
        }

        /// <summary>
        /// Selecting an answer advances the flow immediately when Next is enabled, so the user does
        /// not have to press Next for these inputs.
        /// </summary>
        private void ExecuteUpdateCommand(AnswerBase parameter)
        {
            var currentQuestion = Questions?.LastOrDefault();
            currentQuestion.Answer = parameter;

            // CanExecute reads Question.Answer, not this wrapper's Answer, so whether this
            // auto-advance fires depends on how the wrapper forwards the value.
            if (NextCommand.CanExecute(null))
                NextCommand.Execute(null);
        }

        private ICommand _makeNewClaimCommand;
        public ICommand MakeNewClaimCommand
        {
            get { return _makeNewClaimCommand ?? (_makeNewClaimCommand = new Command(() => { ExecuteMakeNewClaimCommand(); })); }
        }

        /// <summary>
        /// Answers the current question with a claim value marking a new claim, then advances in
        /// the same way as ExecuteUpdateCommand.
        /// </summary>
        private void ExecuteMakeNewClaimCommand()
        {
            var currentQuestion = Questions?.LastOrDefault();
            currentQuestion.Answer = new AnswerWithClaimValueDto() { Value = new ClaimValueDto() { NewClaim = true } } ;

            if (NextCommand.CanExecute(null))
                NextCommand.Execute(null);
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// One round of the state machine: it builds or checks the context, disables the current
        /// question, asks the server for the next state, then either navigates to the outcome page
        /// or shows the returned question.
        /// </summary>
        private async void LoadNextState()
        {
            // First call: Questions is reset and the initial WhatStep state is sent so the server
            // returns the first question.
            if (_stateMachineContext == null)
            {
                Questions = new ObservableCollection<StateQuestionExtend>();
                var useSimplifiedQuestionFlow = await UseSimplifiedQuestionFlow();
                // If claim availability could not be loaded, nothing is created and
                // _stateMachineContext stays null, so a later call starts over from the first-call
                // branch.
                if (useSimplifiedQuestionFlow == null)
                    return;
                _stateMachineContext = new StateMachineContextDto
                {
                    CustomerId = CustomerId.Value,
                    ContractId = ContractId.Value,
                    CurrentState = new StateMachineInfoDto()
                    {
                        State = StateMachineStates.WhatStepInitial,
                        Step = StateMachineSteps.WhatStep
                    },
                    CurrentStep = StateMachineSteps.WhatStep,
                    StateHistory = new List<StateMachineInfoDto>(),
                    UseSimplifiedQuestionFlow = useSimplifiedQuestionFlow.GetValueOrDefault()
                };
            }
            else
            {

                // On later calls the context still holds the question last returned; without an
                // answer there is nothing for the server to advance on.
                if (_stateMachineContext.CurrentState.Question.Answer == null)
                    return;
            }

            // The outgoing question is frozen and unsubscribed before the request, so later
            // changes to its Answer no longer toggle NextCommand.
            var stateQuestion = Questions?.LastOrDefault();

            if (stateQuestion != null)
            {
                stateQuestion.IsEnabled = false;
                stateQuestion.PropertyChanged -= ClaimFlow_PropertyChanged;
            }

            // On a failed request the method stops here; the previous question stays disabled and
            // the context keeps the fields stripped by the request overload.
            var nextStateContext = await LoadNextState(_stateMachineContext);

            if (nextStateContext == null)
                return;

            _stateMachineContext = nextStateContext;

            // Either marker ends the flow: the reference, question text and answer captions go to
            // the outcome page and no further question is added.
            if (_stateMachineContext.CurrentState.Step == StateMachineSteps.OutcomeStep || _stateMachineContext.CurrentState.IsEndOfWorkflow)
            {
                _parameterOutcome.ReferencerClaim = _stateMachineContext.Crn;
                _parameterOutcome.QuestionText = _stateMachineContext.CurrentState.Question.QuestionText;
                // Only the display captions of the available answers are passed on; with no
                // available answers this leaves Answers null.
                _parameterOutcome.Answers = _stateMachineContext.CurrentState.Question.AvailableAnswers?.Select(x => x.DisplayText).ToArray();
                await _MvxNavigationService.Navigate<MedicalClaimOutcomePageModel, MedicalClaimOutcomeParameter>(_parameterOutcome);
                return;
            }
            else
            {
                if (_stateMachineContext != null)
                {
                    // The server's answer on the new question is cleared so the user starts
                    // unanswered and Next stays disabled until an answer is given.
                    _stateMachineContext.CurrentState.Question.Answer = null;
                    var question = new StateQuestionExtend(_stateMachineContext.CurrentState.Question);

                    // ProcessingStart is never shown; it gets LoadingTextSource messages, an
                    // automatic true answer and an immediate next round, and it does not increment
                    // _currentIndexQuestion.
                    if (question.Question.QuestionType == QuestionTypes.ProcessingStart)
                    {
                        LoadingTextSource = GetCalculatingWording();
                        question.Question.Answer = new AnswerBase() { Value = true };
                        // Not awaited; the recursive round runs on its own and this call falls
                        // through to ChangeCanExecute without waiting for it.
                        LoadNextState();
                    }
                    else
                    {
                        // Only the current question is subscribed, so its Answer changes
                        // re-evaluate Next through ClaimFlow_PropertyChanged.
                        question.PropertyChanged += ClaimFlow_PropertyChanged;
                        question.IsEnabled = true;
                        question.State = _stateMachineContext.CurrentState.State;
                        _currentIndexQuestion++;
                        question.Index = _currentIndexQuestion;
                        Questions.Add(question);
                        // Raised after Add, so handlers see the new item already in Questions at
                        // the reported position.
                        QuestionAdded?.Invoke(this, new QuestionAddedEventArgs(Questions.Count - 1));

                        if (question.Question != null)
                        {
                            // These two question types need no input; they are answered with true
                            // at once, which enables Next, and the caption changes to OK.
                            if (question.Question.QuestionType == QuestionTypes.GPFetch
                                || question.Question.QuestionType == QuestionTypes.BackTrack)
                            {
                                question.Question.Answer = new AnswerBase() { Value = true };
                                SubmitText = OK_TEXT;
                            }
                            else
                            {
                                SubmitText = NEXT_TEXT;
                            }
                        }
                    }
                }
            }

            (NextCommand as Command).ChangeCanExecute();
        }

        /// <summary>
        /// Wraps the service call with the busy indicator. It returns the next context or null
        /// after ValidateFailedServiceRequest and an error log.
        /// </summary>
        private async Task<StateMachineContextDto> LoadNextState(StateMachineContextDto requestData)
        {
            await _BusyManager.SetBusy();

            // The request's current question is trimmed in place (answer options removed, and
            // display and question text blanked when an answer exists), so these changes persist
            // in _stateMachineContext.
            if (requestData != null)
            {
                var question = requestData.CurrentState.Question;
                if (question != null)
                {
                    question.AvailableAnswers = null;
                    if (question.Answer != null)
                    {
                        question.Answer.DisplayText = string.Empty;
                        question.QuestionText = string.Empty;
                    }
                }
            }

            var response = await _policyClient.LoadNextState(requestData);

            await _BusyManager.SetUnBusy();

            // Only Entity is used on success; every failure, whatever its cause, collapses to null
            // for the caller.
            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadNextState:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// Maps condition search hits to answers carrying only the concept id, with NoSymptoms
        /// always false; a failed search returns null rather than an empty list.
        /// </summary>
        private async Task<IList> SearchConditionAnswers(string searchText)
        {
            var entity = await SearchCondition(searchText);

            if (entity != null)
            {
                var data = new List<AnswerWithConditionValueDto>();

                // Order of the results is kept, so the list shown follows the service's ordering.
                entity.ForEach((x) =>
                {
                    data.Add(new AnswerWithConditionValueDto
                    {
                        DisplayText = x.Description,
                        Value = new ConditionValueDto
                        {
                            Condition = new SnomedConceptDto
                            {
                                ConceptId = x.ConceptId
                            },
                            NoSymptoms = false
                        }
                    });
                });

                return data;
            }
            return null;
        }
        private async Task<List<ClaimConditionDto>> SearchCondition(string searchText)
        {
            var requestContent = new ConditionSearchRequest()
            {
                SearchText = searchText
            };

            await _BusyManager.SetBusy();

            var response = await _policyClient.SearchCondition(requestContent);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling SearchCondition:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// searchType: Hospital = 1, Specialist, General = 4, TherapistSearch = 7
        /// </summary>
        /// <param name="searchText"></param>
        /// <param name="searchProviderES"></param>
        /// <param name="searchType"></param>
        /// <returns></returns>
        private async Task<IList> SearchProvider(string searchText, bool searchProviderES, int searchType)
        {
            // The flag selects the request shape: the condition-aware request adds the concept id
            // picked earlier, while the plain request sends only text and type.
            List<ClaimProviderDto> entity = null;

            if (searchProviderES)
            {
                // Returns -1 when no condition has been chosen yet, and that -1 is sent as
                // ConditionId.
                var conditionId = GetConditionId();

                var parameters = new ProviderEsSearchRequest
                {
                    SearchText = searchText,
                    SearchType = searchType,
                    ConditionId = conditionId
                };
                entity = await SearchProviderES(parameters);
            }
            else
            {
                var parameters = new ProviderSearchRequest
                {
                    SearchText = searchText,
                    SearchType = searchType
                };
                entity = await SearchProvider(parameters);
            }

            if (entity != null)
            {
                // The answer shape follows searchType, not the question type, so a ProviderSearch
                // whose earlier answer was Hospital also gets hospital answers.
                if (searchType == (int)ProviderSearchTypes.Hospital)
                {
                   return PrepareAnswerWithHospitalsValueDto(entity);
                }
                else
                { 
                    return PrepareAnswerWithProviderValueDto(entity, searchProviderES);
                }
            }
            return null;
        }
        /// <summary>
        /// Each search hit becomes its own answer holding a single-element Hospitals list with both
        /// not-found flags false and no origin coordinates.
        /// </summary>
        private IList PrepareAnswerWithHospitalsValueDto(List<ClaimProviderDto> providers)
        {
            var data = new List<AnswerWithHospitalsValueDto>();

            providers.ForEach((x) =>
            {
                // SecondAddress and PracticeAddresses are dereferenced directly while
                // SubSpecialities uses ?., so a null sub-speciality list ends up as null rather
                // than empty.
                data.Add(new AnswerWithHospitalsValueDto { DisplayText = x.Name, LatitudeFrom = null, LongitudeFrom = null, Value = new HospitalsValueDto
                {
                    HospitalNotFound = false,
                    HospitalUnknown = false,
                    Hospitals = new List<ProviderCustomerDto>
                    {
                        new ProviderCustomerDto
                        {
                            Distance = x.Distance,
                            CustomerId = x.CustomerId,
                            Name = x.Name,
                            TelephoneHome = x.TelephoneHome,
                            TelephoneMobile = x.TelephoneMobile,
                            TelephoneWork = x.TelephoneWork,
                            Email = x.Email,
                            Detail = new ProviderDetailDto
                            {
                                Authorised = string.Empty,
                                ProviderCategory = x.Category,
                                SecondAddress1 = x.SecondAddress.AddressLine1,
                                SecondAddress2= x.SecondAddress.AddressLine2,
                                SecondAddress3 = x.SecondAddress.AddressLine3,
                                SecondAddress4 = x.SecondAddress.AddressLine4,
                                SecondPostcode = x.SecondAddress.Postcode,
                                ProviderSpeciality = new ProviderSpecialityDto
                                {
                                    Description = x?.Speciality
                                },
                                PracticeAddresses = x.PracticeAddresses.Select((y) => (Common.Entities.Policy.Base.BaseAddress)y).ToList(),
                                ProviderSubSpecialities = x.SubSpecialities?.Select((y) => new ProviderSpecialityDto { Description = y }).ToList()
                            }
                        }
                    }
                } }) ;
            });
            return data;
        }
        /// <summary>
        /// Like the hospital mapping, but it wraps one Provider and records through
        /// MoreSelectedOnProviderSearch which search path produced it.
        /// </summary>
        private IList PrepareAnswerWithProviderValueDto(List<ClaimProviderDto> providers, bool searchProviderES)
        {
            var data = new List<AnswerWithProviderValueDto>();

            providers.ForEach((x) =>
            {
                data.Add(new AnswerWithProviderValueDto
                {
                    DisplayText = x.Name,
                    Value = new ProviderValueDto
                    {
                        MoreSelectedOnProviderSearch = searchProviderES,
                        IsConditionProvider = x.IsConditionProvider,
                        Provider = new ProviderCustomerDto
                        {
                            Distance = x.Distance,
                            CustomerId = x.CustomerId,
                            Name = x.Name,
                            TelephoneHome = x.TelephoneHome,
                            TelephoneMobile = x.TelephoneMobile,
                            TelephoneWork = x.TelephoneWork,
                            Email = x.Email,
                            Detail = new ProviderDetailDto
                            {
                                ProviderCategory = x.Category,
                                SecondAddress1 = x.SecondAddress.AddressLine1,
                                SecondAddress2 = x.SecondAddress.AddressLine2,
                                SecondAddress3 = x.SecondAddress.AddressLine3,
                                SecondAddress4 = x.SecondAddress.AddressLine4,
                                SecondPostcode = x.SecondAddress.Postcode,
                                ProviderSpeciality = new ProviderSpecialityDto
                                {
                                    Description = x?.Speciality
                                },
                                PracticeAddresses = x.PracticeAddresses.Select((y) => (Common.Entities.Policy.Base.BaseAddress)y).ToList(),
                                ProviderSubSpecialities = x.SubSpecialities?.Select((y) => new ProviderSpecialityDto { Description = y }).ToList()
                            }
                        }
                    }
                });
            });
            return data;
        }

        /// <summary>
        /// Same busy, log and null-on-failure pattern as the other service wrappers, for the
        /// condition-aware provider search.
        /// </summary>
        private async Task<List<ClaimProviderDto>> SearchProviderES(ProviderEsSearchRequest requestData)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.SearchProviderES(requestData);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling SearchProviderES:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// Reads the most recent condition-search question; any missing link in the answer chain
        /// (wrong answer type, wrong value type or null Condition) yields -1.
        /// </summary>
        private long GetConditionId()
        {
            var conditionQuestion = Questions.LastOrDefault(x => x.Question.QuestionType == QuestionTypes.ConditionSearch);
            if (conditionQuestion != null)
            {
                if (conditionQuestion.Answer is AnswerWithConditionValueDto answerWithConditionValue)
                {
                    if (answerWithConditionValue.Value is ConditionValueDto conditionValue)
                    {
                        if (conditionValue.Condition != null)
                            return conditionValue.Condition.ConceptId;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Plain provider search wrapper; failures are validated, logged and returned as null.
        /// </summary>
        private async Task<List<ClaimProviderDto>> SearchProvider(ProviderSearchRequest requestData)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.SearchProvider(requestData);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling SearchProvider:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// Derives the provider search type from the latest answer to either provider-type question
        /// by matching the answer value's text against ProviderTypes names.
        /// </summary>
        private int SearchType()
        {
            var providerTypeQuestion = Questions.LastOrDefault(x => x.State == StateMachineStates.ProviderStepReferredTo || x.State == StateMachineStates.ProviderStepGetWhoWillBeSeeingAtHospital);
            if (providerTypeQuestion != null)
            {
                // ToString on the answer value must equal an enum member name exactly; for example
                // "TherapistAndHospital" maps to Therapist, and any unmatched text returns 0
                // without logging.
                switch (providerTypeQuestion.Answer.Value.ToString())
                {
                    case nameof(ProviderTypes.Hospital): return (int)ProviderSearchTypes.Hospital;
                    case nameof(ProviderTypes.Specialist): return (int)ProviderSearchTypes.Specialist;
                    case nameof(ProviderTypes.General): return (int)ProviderSearchTypes.General;
                    case nameof(ProviderTypes.SpecialistAndTherapist): return (int)ProviderSearchTypes.SpecialistAndTherapist;
                    case nameof(ProviderTypes.SpecialistAndHospital): return (int)ProviderSearchTypes.SpecialistAndHospital;
                    // Therapist and TherapistAndHospital both use the Therapist search type.
                    case nameof(ProviderTypes.Therapist):
                    case nameof(ProviderTypes.TherapistAndHospital):
                        return (int)ProviderSearchTypes.Therapist;
                    default: return 0;
                }
            }
            // Reached only when neither provider-type question has been asked, and 0 is still
            // returned as the type.
            _Logger.Error("Calling SearchType: Type not found!");
            return 0;
        }

        /// <summary>
        /// The practice type comes from the earlier GP eligibility answer; results become answers
        /// whose PracticeCode comes from the result's OrganisationCode.
        /// </summary>
        private async Task<IList> SearchGpPractice(string searchText)
        {
            var requestContent = new GpPracticeSearchRequest()
            {
                SearchText = searchText,
                PracticeTypeId = GetPracticeTypeId()
            };
            // A null result, meaning the call failed, gives null here too, so Search clears
            // AnswersSource.
            var data = await SearchGpPractice(requestContent);
            if (data != null)
            {
                var dataAnswer = new List<AnswerWithGpPracticeValueDto>();

                data.ForEach((x) =>
                {
                    dataAnswer.Add(new AnswerWithGpPracticeValueDto
                    {
                        DisplayText = x.Name,
                        Value = new GpPracticeValueDto
                        {
                            GpPractice = new PracticeDto
                            {
                                PracticeId = x.PracticeId,
                                Name = x.Name,
                                Postcode = x.Postcode,
                                Address1 = x.AddressLine1,
                                Address2 = x.AddressLine2,
                                Address3 = x.AddressLine3,
                                Address4 = x.AddressLine4,
                                Telephone = x.Telephone,
                                PracticeCode = x.OrganisationCode
                            }
                        }
                    });
                });
                return dataAnswer;
            }
            return null;
        }
        /// <summary>
        /// Messages assigned to LoadingTextSource while a ProcessingStart step is advanced
        /// automatically.
        /// </summary>
        private List<string> GetCalculatingWording()
        {
            return new List<string>()
            {
                "Reviewing your claim information",
                "Checking your rules ",
                "Validating your provider",
                "Calculating your benefits ",
                "Updating our records",
                "Confirming your claim outcome"
            };
        }

        /// <summary>
        /// Uses the latest answer to either GP eligibility question as the practice type id.
        /// </summary>
        private int GetPracticeTypeId()
        {
            var gpQuestion = Questions.LastOrDefault(x => x.State == StateMachineStates.EligibilityStepHasGpBeenConsulted || x.State == StateMachineStates.EligibilityStepHasGpSurgeryBeenVisited);
            if (gpQuestion != null)
            {
                // The value must be a string holding an integer: "2" gives 2, while a boxed int 2
                // fails the as-cast, is logged and returns -1.
                if (int.TryParse(gpQuestion.Answer.Value as string, out int value))
                    return value;
            }
            _Logger.Error("Calling GetPracticeTypeId: PracticeTypeId not found!");
            return -1;
        }

        /// <summary>
        /// Service wrapper for GP practice search with the same busy, log and null-on-failure
        /// handling as the other searches.
        /// </summary>
        public async Task<List<GpPracticeSearchResultDto>> SearchGpPractice(GpPracticeSearchRequest requestData)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.SearchGpPractice(requestData);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling SearchGpPractice:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// A null result means availability could not be loaded, which makes LoadNextState stop
        /// before any context is created.
        /// </summary>
        public async Task<bool?> UseSimplifiedQuestionFlow()
        {
            var entity = await LoadZalnetraClaimAvailability();
            if (entity != null)
            {
                return entity.UseSimplifiedQuestionFlow;
            }
            return null;
        }

        /// <summary>
        /// Attached only to the current question, so a change to its Answer refreshes NextCommand's
        /// enabled state; other property names are ignored.
        /// </summary>
        public void ClaimFlow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Answer")
            {
                (NextCommand as Command).ChangeCanExecute();
            }
        }

        #endregion
    }
}
